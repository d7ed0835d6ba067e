/*
 * Picker handler that replaces the built-in picker dialog with its own AlertDialog list. It
 * creates a CustomMauiPicker and maps picker properties to platform updates through Mapper. On
 * connect it wires focus and click events and calls the PickerManager Dispose through
 * InternalAccessHelper. Gaining focus or clicking opens one dialog at a time, and choosing a row
 * writes SelectedIndex back. Dismissal clears the dialog reference and unfocuses the virtual view,
 * so the next focus can open a fresh dialog.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Android.Content;
using Android.Text;
using Android.Text.Style;
using AndroidX.AppCompat.App;
using Components.MAUI.Constants;
using Components.MAUI.Controls;
using Components.MAUI.Handlers;
using Components.MAUI.Helpers;
using Microsoft.Maui;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;

namespace Components.MAUI.Handlers;

public class FixedPickerHandler : ViewHandler<IPicker, MauiPicker>, IPickerHandler
{
    private AlertDialog? _dialog;

    IPicker IPickerHandler.VirtualView => VirtualView;

    MauiPicker? IPickerHandler.PlatformView => PlatformView;

    /// <summary>
    /// Maps each picker property name to the static method that pushes that property to the
    /// platform view. The base ViewMapper supplies the common view properties.
    /// </summary>
    public static IPropertyMapper<IPicker, IPickerHandler> Mapper { get; } = new PropertyMapper<IPicker, FixedPickerHandler>(ViewHandler.ViewMapper)
    {
        [nameof(IPicker.Background)] = MapBackground,
        [nameof(ITextStyle.CharacterSpacing)] = MapCharacterSpacing,
        [nameof(ITextStyle.Font)] = MapFont,
        [nameof(IPicker.SelectedIndex)] = MapSelectedIndex,
        [nameof(ITextStyle.TextColor)] = MapTextColor,
        [nameof(IPicker.Title)] = MapTitle,
        [nameof(IPicker.TitleColor)] = MapTitleColor,
        [nameof(ITextAlignment.HorizontalTextAlignment)] = MapHorizontalTextAlignment,
        [nameof(ITextAlignment.VerticalTextAlignment)] = MapVerticalTextAlignment,
        [nameof(IPicker.Items)] = MapItems
    };

    public static CommandMapper<IPicker, IPickerHandler> CommandMapper { get; } = new CommandMapper<IPicker, IPickerHandler>(ViewHandler.ViewCommandMapper);

    public FixedPickerHandler()
        : base(Mapper, CommandMapper)
    {
    }

    protected override MauiPicker CreatePlatformView()
    {
        return new CustomMauiPicker(base.MauiContext!.Context);
    }

    protected override void ConnectHandler([NotNull] MauiPicker platformView)
    {
        platformView.FocusChange += OnFocusChange;
        // The PickerManager call goes through InternalAccessHelper by type and method name, with
        // the platform view as its only argument, before the Click handler is attached.
        InternalAccessHelper.CallExtensionMethod(typeof(PickerExtensions), "Microsoft.Maui.Platform.PickerManager", "Dispose", new object[1] { base.PlatformView });
        platformView.Click += OnClick;
        base.ConnectHandler(platformView);
    }

    protected override void DisconnectHandler([NotNull] MauiPicker platformView)
    {
        // Both handlers attached in ConnectHandler are detached here, so a platform view that is
        // reused does not keep calling this handler.
        platformView.FocusChange -= OnFocusChange;
        platformView.Click -= OnClick;
        base.DisconnectHandler(platformView);
    }

    public static void MapBackground([NotNull] IPickerHandler handler, IPicker picker)
    {
        handler.PlatformView?.UpdateBackground(picker);
    }

    public static void MapReload([NotNull] IPickerHandler handler, IPicker picker, object? args)
    {
        Reload(handler);
    }

    internal static void MapItems(IPickerHandler handler, IPicker picker)
    {
        Reload(handler);
    }

    public static void MapTitle([NotNull] IPickerHandler handler, IPicker picker)
    {
        handler.PlatformView?.UpdateTitle(picker);
    }

    public static void MapTitleColor([NotNull] IPickerHandler handler, IPicker picker)
    {
        handler.PlatformView?.UpdateTitleColor(picker);
    }

    public static void MapSelectedIndex([NotNull] IPickerHandler handler, IPicker picker)
    {
        handler.PlatformView?.UpdateSelectedIndex(picker);
    }

    public static void MapCharacterSpacing([NotNull] IPickerHandler handler, IPicker picker)
    {
        handler.PlatformView?.UpdateCharacterSpacing(picker);
    }

    public static void MapFont(IPickerHandler handler, IPicker picker)
    {
        IFontManager service = handler.GetRequiredService<IFontManager>();
        if (handler == null)
        {
            return;
        }
        handler.PlatformView?.UpdateFont(picker, service);
    }

    public static void MapHorizontalTextAlignment([NotNull] IPickerHandler handler, [NotNull] IPicker picker)
    {
        if (handler.PlatformView == null)
        {
            return;
        }
        // UpdateHorizontalAlignment is invoked by name through InternalAccessHelper, with the
        // picker's HorizontalTextAlignment as its single argument.
        InternalAccessHelper.CallMethod<MauiPicker>(handler.PlatformView, "UpdateHorizontalAlignment", new object[1] { picker.HorizontalTextAlignment });
    }

    public static void MapTextColor([NotNull] IPickerHandler handler, IPicker picker)
    {
        handler.PlatformView.UpdateTextColor(picker);
    }

    public static void MapVerticalTextAlignment([NotNull] IPickerHandler handler, [NotNull] IPicker picker)
    {
        handler.PlatformView?.UpdateVerticalAlignment(picker.VerticalTextAlignment);
    }

    /// <summary>
    /// Gaining focus opens the dialog. A clickable view is clicked so that its Click event reaches
    /// OnClick, otherwise OnClick is called directly. Losing focus hides an open dialog and forgets
    /// it.
    /// </summary>
    private void OnFocusChange(object sender, global::Android.Views.View.FocusChangeEventArgs e)
    {
        if (base.PlatformView == null)
        {
            return;
        }
        if (e.HasFocus)
        {
            if (base.PlatformView.Clickable)
            {
                base.PlatformView.CallOnClick();
            }
            else
            {
                OnClick(base.PlatformView, EventArgs.Empty);
            }
        }
        else if (_dialog != null)
        {
            _dialog.Hide();
            _dialog = null;
        }
    }

    private void OnClick(object sender, EventArgs e)
    {
        // The _dialog check stops a second click or focus event from stacking another dialog over
        // an open one.
        if (_dialog == null && base.VirtualView != null)
        {
            using (AlertDialog.Builder builder = new AlertDialog.Builder(base.Context))
            {
                using (SpannableString spannableString = new SpannableString(base.VirtualView.Title ?? string.Empty))
                {
                    using (ForegroundColorSpan span = new ForegroundColorSpan(ColorsConstants.GrayColor.ToPlatform()))
                    {
                        // The gray span covers the whole title, from 0 to its length. A null Title
                        // becomes an empty string first.
                        spannableString.SetSpan(span, 0, spannableString.Length(), SpanTypes.ExclusiveExclusive);
                        builder.SetTitle(spannableString);
                        string[] array = base.VirtualView.GetItemsAsArray();
                        // Null entries become empty strings before being passed to SetItems. For
                        // example, ["A", null, "C"] shows A, an empty row and C, which keeps row
                        // positions equal to item indexes.
                        for (int i = 0; i < array.Length; i++)
                        {
                            string text = array[i];
                            if (text == null)
                            {
                                array[i] = string.Empty;
                            }
                        }

                        builder.SetItems(array, delegate (object s, DialogClickEventArgs a)
                        {
                            // Which is the row position and equals the item index, so it is
                            // written straight to SelectedIndex before UpdatePicker is invoked by
                            // name with the virtual view.
                            int which = a.Which;
                            base.VirtualView.SelectedIndex = which;
                            if (base.PlatformView == null)
                            {
                                return;
                            }
                            InternalAccessHelper.CallMethod<MauiPicker>(base.PlatformView, "UpdatePicker", new object[1] { base.VirtualView });
                        });
                        // The negative button's handler does nothing. AlertDialog closes itself
                        // when a button is pressed, which raises DismissEvent.
                        builder.SetNegativeButton(17039360, delegate
                        {

                        });
                        _dialog = builder.Create();
                    }
                }
            }
            if (_dialog != null)
            {
                InternalAccessHelper.CallMethod<AlertDialog>(_dialog, "UpdateFlowDirection", new object[1] { base.PlatformView });
            }
            _dialog.SetCanceledOnTouchOutside(cancel: true);
            // Any dismissal, whether by a row, the button or a touch outside, clears _dialog and
            // unfocuses the virtual view, so the next focus gain opens a new dialog.
            _dialog.DismissEvent += delegate
            {
                _dialog = null;
                base.VirtualView?.Unfocus();
            };
            _dialog.Show();
        }
    }

    /// <summary>
    /// Shared by MapItems and MapReload. It invokes UpdatePicker by name on the platform view,
    /// passing the virtual view.
    /// </summary>
    private static void Reload(IPickerHandler handler)
    {
        InternalAccessHelper.CallMethod<MauiPicker>(handler.PlatformView, "UpdatePicker", new object[1] { handler.VirtualView });
    }
}
