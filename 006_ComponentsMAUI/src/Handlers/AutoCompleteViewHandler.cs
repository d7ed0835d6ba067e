/*
 * Backs the AutoCompleteView control on Android with an AppCompatAutoCompleteTextView.
 * CreatePlatformView builds a single-line text field with a transparent background, seeds it with
 * the control's text, placeholder, font and colors, and sizes its suggestion dropdown. The
 * property mapper then pushes later changes in text, items, colors, width, enabled state,
 * keyboard, max length and text color to the native view. Text flows back through the TextChanged
 * and item-click handlers, which write to the MAUI Text only when it differs, so the two
 * directions do not keep re-sending the same value. The Done key raises Completed, hides the soft
 * keyboard and clears focus.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Components.MAUI.Controls.Entries;
using Components.MAUI.Platforms.Android.Extensions;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Controls.Platform;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using Resource = _Microsoft.Android.Resource.Designer.Resource;
using IList = System.Collections.IList;
using KSize = Microsoft.Maui.Graphics.Size;
using Object = Java.Lang.Object;
using View = Android.Views.View;
using Color = Android.Graphics.Color;
using TextChangedEventArgs = Android.Text.TextChangedEventArgs;

namespace Components.MAUI.Handlers;

public class AutoCompleteViewHandler : ViewHandler<AutoCompleteView, AppCompatAutoCompleteTextView>
{
    /// <summary>
    /// Expression-bodied, so every read builds a fresh mapper chained to ViewHandler.ViewMapper;
    /// the constructor reads it once per handler.
    /// </summary>
    public static IPropertyMapper<AutoCompleteView, AutoCompleteViewHandler> IconViewMapper =>
        new PropertyMapper<AutoCompleteView, AutoCompleteViewHandler>(ViewHandler.ViewMapper)
        {
            [nameof(AutoCompleteView.Text)] = MapText,
            [nameof(AutoCompleteView.ItemsSource)] = MapItemsSource,
            [nameof(AutoCompleteView.PlaceholderColor)] = MapPlaceholderColor,
            [nameof(AutoCompleteView.Width)] = MapWidth,
            [nameof(AutoCompleteView.IsEnabled)] = MapIsEnabled,
            [nameof(AutoCompleteView.Keyboard)] = MapKeyboard,
            [nameof(AutoCompleteView.MaxLength)] = MapMaxLength,
            [nameof(AutoCompleteView.TextColor)] = MapTextColor
        };

    public AutoCompleteViewHandler() : base(IconViewMapper)
    {
    }

    private AppCompatAutoCompleteTextView NativeControl => PlatformView;

    protected override AppCompatAutoCompleteTextView CreatePlatformView()
    {
        var nativeView = new AppCompatAutoCompleteTextView(Context) { Text = VirtualView.Text };

        // Sets a transparent color to the background of the native view, making the border used from the MAUI
        // control visible
        using var drawable = new GradientDrawable();
        drawable.SetColor((int)Color.Transparent);
        nativeView.SetBackground(drawable);

        nativeView.SetSingleLine();
        // The suggestion dropdown appears only once at least two characters have been typed.
        nativeView.Threshold = 2;
        nativeView.ImeOptions = ImeAction.Done;
        nativeView.Hint = VirtualView.Placeholder;

        // The font is loaded from the app's assets by file name, so a file with exactly that name
        // must be packaged there.
        nativeView.Typeface =
            Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "Montserrat-Regular.ttf");

        // Android's TextSize setter takes scaled pixels, so FontSize is applied as sp.
        nativeView.TextSize = (float)VirtualView.FontSize;
        nativeView.SetTextColor(VirtualView.TextColor.ToPlatform());

        nativeView.Text = VirtualView.Text;

        nativeView.SetTextColor(VirtualView.TextColor.ToAndroid());
        nativeView.ImeOptions = ImeAction.Done;
        nativeView.SetRawInputType(InputTypes.ClassText);

        SetDropdown(nativeView);

        return nativeView;
    }

    /// <summary>
    /// Events are subscribed before base.ConnectHandler runs; a null view returns without calling
    /// the base at all.
    /// </summary>
    protected override void ConnectHandler(AppCompatAutoCompleteTextView platformView)
    {
        if (platformView is null)
        {
            return;
        }

        platformView.TextChanged += PlatformViewTextChanged;
        platformView.EditorAction += PlatformViewEditorAction;
        platformView.ItemClick += PlatformViewItemClicked;
        base.ConnectHandler(platformView);
    }

    /// <summary>
    /// The adapter is disposed last, after events are removed and the base has disconnected.
    /// </summary>
    protected override void DisconnectHandler(AppCompatAutoCompleteTextView platformView)
    {
        if (platformView is null)
        {
            return;
        }

        platformView.TextChanged -= PlatformViewTextChanged;
        platformView.EditorAction -= PlatformViewEditorAction;
        platformView.ItemClick -= PlatformViewItemClicked;
        base.DisconnectHandler(platformView);
        platformView.Adapter?.Dispose();
    }

    /// <summary>
    /// The native text is copied into the control only when it differs, so a MapText write that
    /// already matches does not start another round of updates.
    /// </summary>
    private void PlatformViewTextChanged(object sender, TextChangedEventArgs e)
    {
        if (VirtualView.Text != PlatformView.Text)
        {
            VirtualView.Text = PlatformView.Text;
        }
    }

    /// <summary>
    /// The dropdown geometry is recomputed on every measure, before the base size calculation.
    /// </summary>
    public override KSize GetDesiredSize(double widthConstraint, double heightConstraint)
    {
        SetDropdown(PlatformView);

        return base.GetDesiredSize(widthConstraint, heightConstraint);
    }

    /// <summary>
    /// DropDownWidth is the current activity's display width in pixels minus 34 passed through
    /// ToDensityIndependentPixel; with no current activity it starts from -1 instead. The
    /// horizontal offset shifts the dropdown left by 16 converted units. MapWidth also writes
    /// DropDownWidth, so whichever of the two ran last decides the width.
    /// </summary>
    private void SetDropdown(AutoCompleteTextView textView)
    {
        if (textView is null)
        {
            return;
        }

        textView.DropDownWidth =
            (Microsoft.Maui.ApplicationModel.Platform.CurrentActivity?.Resources?.DisplayMetrics?.WidthPixels ?? -1) - 34.ToDensityIndependentPixel();

        textView.DropDownHorizontalOffset = -16.ToDensityIndependentPixel();

        // this is the offset from the background and the keyboard

        textView.DropDownVerticalOffset = 2.ToDensityIndependentPixel();
    }

    /// <summary>
    /// Only ImeAction.Done is handled; other actions leave Handled unset so Android processes them.
    /// Completed is raised for any sender, but hiding the keyboard, clearing focus and setting
    /// Handled happen only when the sender is an EditText.
    /// </summary>
    private void PlatformViewEditorAction(object sender, TextView.EditorActionEventArgs e)
    {
        if (e.ActionId == ImeAction.Done)
        {
            ((IEntry)VirtualView)?.Completed();

            if (sender is EditText editText)
            {
                // If the context or the input method service is unavailable, the keyboard is left
                // as it is, but focus is still cleared.
                if (MauiContext?.Context?.GetSystemService(Android.Content.Context.InputMethodService)
                        is InputMethodManager inputMethodManager)
                {
                    inputMethodManager.HideSoftInputFromWindow(editText.WindowToken, 0);
                }

                editText.ClearFocus();
                e.Handled = true;
            }
        }
    }

    /// <summary>
    /// After a suggestion is picked, the native field holds that item's text. When that text
    /// differs from SelectedText, it is copied into Text.
    /// </summary>
    private void PlatformViewItemClicked(object sender, AdapterView.ItemClickEventArgs e)
    {
        if (VirtualView.SelectedText != PlatformView.Text)
        {
            VirtualView.Text = PlatformView.Text;
        }
    }

    /// <summary>
    /// A null ItemsSource leaves the existing adapter untouched, so clearing the source does not
    /// clear the suggestions already shown.
    /// </summary>
    private void SetItemsSource()
    {
        if (VirtualView.ItemsSource is null)
        {
            return;
        }

        ResetAdapter();
    }

    /// <summary>
    /// A new BoxArrayAdapter is built on every items change. A source that is not an IList is
    /// passed as null.
    /// </summary>
    private void ResetAdapter()
    {
        var adapter = new BoxArrayAdapter(Context, Resource.Layout.layout_auto_complete_item,
                                          VirtualView.ItemsSource as IList);

        NativeControl.Adapter = adapter;
        adapter.NotifyDataSetChanged();
    }

    /// <summary>
    /// Writes only on a real difference, which avoids a redundant native set and the TextChanged
    /// round trip it would cause.
    /// </summary>
    private static void MapText(AutoCompleteViewHandler handler, AutoCompleteView view)
    {
        if (handler.NativeControl.Text != view.Text)
        {
            handler.NativeControl.Text = view.Text;
        }
    }

    private static void MapItemsSource(AutoCompleteViewHandler handler, AutoCompleteView view) => handler.SetItemsSource();

    private static void MapPlaceholderColor(AutoCompleteViewHandler handler, AutoCompleteView view) =>
        handler.NativeControl.SetHintTextColor(view.PlaceholderColor.ToPlatform());

    /// <summary>
    /// Converts Width from device-independent units to pixels by density, then adds 72 and 52
    /// pixels. For example, Width 300 at density 2 gives 600 + 124 = 724 pixels.
    /// </summary>
    private static void MapWidth(AutoCompleteViewHandler handler, AutoCompleteView view) =>
        handler.NativeControl.DropDownWidth =
            (int)(view.Width * DeviceDisplay.MainDisplayInfo.Density) + 72 +
            52;

    private static void MapIsEnabled(AutoCompleteViewHandler handler, AutoCompleteView view) =>
        handler.PlatformView.Enabled = view.IsEnabled;

    private static void MapKeyboard(AutoCompleteViewHandler handler, AutoCompleteView view) =>
        handler.PlatformView.SetInputType(view);

    private static void MapMaxLength(AutoCompleteViewHandler handler, AutoCompleteView view) =>
        handler.PlatformView.UpdateMaxLength(view.MaxLength);

    private static void MapTextColor(AutoCompleteViewHandler handler, AutoCompleteView view) =>
        handler.PlatformView.SetTextColor(view.TextColor.ToPlatform());
}
