/*
 * Replaces the platform picker's tap behaviour with a bottom action sheet. A finished touch
 * requests focus, gaining focus builds and shows the sheet, and losing focus hides it. The sheet
 * holds one button per item of the bound picker plus a cancel button, with the current selection
 * marked. Choosing an item writes its index back to the picker and clears focus. The sheet's
 * OnHide event takes the same clearing path, so _actionSheet is set only while a sheet is open.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidX.AppCompat.App;
using Components.MAUI.Components;
using Components.MAUI.Controls;
using Components.MAUI.Interfaces;
using Components.MAUI.Platforms.Android.Components;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Platform;

namespace Components.MAUI.Handlers;

public class ActionSheetPicker : MauiPicker
{
    private readonly NoUnderlineActionSheetPicker _virtualView;
    private ActionSheet? _actionSheet;

    public ActionSheetPicker(Context context, NoUnderlineActionSheetPicker virtualView) : base(context)
    {
        _virtualView = virtualView;
    }

    /// <summary>
    /// Every touch is consumed by returning true. Only the Up action requests focus, and
    /// OnFocusChanged then opens the sheet, so the sheet appears on release rather than on press.
    /// </summary>
    public override bool OnTouchEvent(MotionEvent? e)
    {
        if(e != null && e.Action == MotionEventActions.Up)
        {
            RequestFocus();
        }
        return true;
    }

    protected override void OnFocusChanged(bool gainFocus, [GeneratedEnum] FocusSearchDirection direction, Rect previouslyFocusedRect)
    {
        if (gainFocus)
        {
            ((global::Microsoft.Maui.IView)_virtualView).IsFocused = true;
            _virtualView.Focus();
            ShowActionSheet();
        }
        else
        {
            ((global::Microsoft.Maui.IView)_virtualView).IsFocused = false;
            _virtualView.Unfocus();
            _actionSheet?.Hide();
        }
    }

    private void ShowActionSheet()
    {
        _actionSheet = new ActionSheet();

        var currentApplication = global::Microsoft.Maui.Controls.Application.Current;

        // Each item is paired with its index. For Items A, B, C with SelectedIndex 1 this yields
        // three buttons with B marked selected, and the cancel button added below becomes the
        // fourth entry.
        var items = _virtualView.Items
            .Select((value, index) => new { index, value })
            .Select(item => new ActionSheetButton
            {
                Text = NoUnderlineActionSheetPickerHandler.GetText(item.value, item.index),
                Action = () => OnItemSelected(item.index),
                IsSelected = item.index == _virtualView.SelectedIndex
            })
            .Cast<IActionSheetButton>()
            .ToList();

        // The cancel entry carries no Action, so tapping it changes no selection.
        items.Add(new ActionSheetButton
        {
            Text = _virtualView.CancelTitle,
            IsCancel = true
        });

        if (currentApplication != null)
        {
            _actionSheet.Show(currentApplication.MainPage!, items, _virtualView.SheetTitle);
        }

        // ClearView removes this handler before dropping the sheet, so a sheet that is hidden
        // later no longer reaches this picker.
        _actionSheet.OnHide += OnHide;
    }

    private Task OnItemSelected(int index)
    {
        _virtualView.SelectedIndex = index;
        ClearView();
        return Task.CompletedTask;
    }

    private void ClearView()
    {
        // _actionSheet is nulled before ClearFocus, so the focus-loss branch of OnFocusChanged
        // finds no sheet to hide on this path.
        _actionSheet!.OnHide -= OnHide;
        _actionSheet = null;
        ClearFocus();
    }

    private void OnHide(object? sender, EventArgs args) => ClearView();

    protected override void Dispose(bool disposing)
    {
        _actionSheet?.Dispose();
        base.Dispose(disposing);
    }
}
