/*
 * Bottom sheet dialog fragment that shows the given buttons under an optional title, using the
 * layout_action_sheet layout. The sheet's height is capped before the view is inflated. Both
 * cancel and dismiss report to the single dismiss listener set by the owner, before the base
 * behaviour runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Components.MAUI.Constants;
using Components.MAUI.Interfaces;
using Google.Android.Material.BottomSheet;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Platform;
using _Microsoft.Android.Resource.Designer;
using Color = Microsoft.Maui.Graphics.Color;

using View = Android.Views.View;

namespace Components.MAUI.Handlers.Fragments;
public partial class ActionSheetFragment : BottomSheetDialogFragment
{
    private readonly IList<IActionSheetButton> _buttons;
    private readonly string? _title;

    private IDialogInterfaceOnDismissListener? _listener;

    private ActionSheetAdapter? _actionSheetAdapter;
    private LinearLayoutManager? _linearLayoutManager;

    public ActionSheetFragment(IList<IActionSheetButton> buttons, string? title = null)
    {
        _buttons = buttons;
        _title = title;
    }

    public override View? OnCreateView([NotNull] LayoutInflater inflater, ViewGroup container, Bundle? savedInstanceState)
    {
        ((BottomSheetDialog)Dialog!).Behavior.MaxHeight = (int)(0.65 * DeviceDisplay.MainDisplayInfo.Height);
        base.OnCreateView(inflater, container, savedInstanceState);
        View view = inflater.Inflate(Resource.Layout.layout_action_sheet, container, false);
        SetButtons(view);
        return view;
    }

    /// <summary>
    /// Has the EventHandler shape, so it can be attached to an event to close the sheet.
    /// </summary>
    private void OnActionCompleted(object? _, EventArgs __) => Dismiss();

    public override void OnCancel(IDialogInterface dialog)
    {
        // The listener runs before the base call, here and in Dismiss.
        _listener?.OnDismiss(Dialog!);
        base.OnCancel(dialog);
    }

    public override void Dismiss()
    {
        _listener?.OnDismiss(Dialog!);
        base.Dismiss();
    }

    public void SetOnDismissListener(IDialogInterfaceOnDismissListener listener) => _listener = listener;

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        _actionSheetAdapter?.Dispose();
        _linearLayoutManager?.Dispose();
    }
}
