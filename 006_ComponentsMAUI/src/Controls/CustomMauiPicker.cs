/*
 * Wraps the toolkit's Android picker view and hands setup, each touch event and disposal to
 * PickerManager. Focus changes are swallowed.
 */
using System.Diagnostics.CodeAnalysis;
using Android.Content;
using Android.Graphics;
using Android.Views;
using CommunityToolkit.Maui.Core.Views;
using Microsoft.Maui.Platform;
using AndroidColor = Android.Graphics.Color;
using View = Android.Views.View;

using Rect = Android.Graphics.Rect;

namespace Components.MAUI.Controls;
internal sealed class CustomMauiPicker : MauiPicker
{
    internal CustomMauiPicker([NotNull] Context context) : base(context)
    {
        Others.PickerManager.Init(this);
    }

    public override bool OnTouchEvent(MotionEvent? e)
    {
        Others.PickerManager.OnTouchEvent(this, e);
        return base.OnTouchEvent(e);
    }

    /// <summary>
    /// Left empty with no base call, so focus changes trigger none of the base picker's focus
    /// handling.
    /// </summary>
    protected override void OnFocusChanged(bool gainFocus, FocusSearchDirection direction, Rect? previouslyFocusedRect)
    {
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // PickerManager is released only on explicit disposal, and always before base.Dispose
            // runs.
            Others.PickerManager.Dispose(this);
        }

        base.Dispose(disposing);
    }
}
