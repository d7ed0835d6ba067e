/*
 * Wraps a plain action as an AndroidX back-press callback. Passing true to base makes the callback
 * enabled from the start, so it handles back presses as soon as it is registered.
 */
using System;
using AndroidX.Activity;

namespace Components.MAUI.Others;

/// <summary>Back-press callback that runs the given action.</summary>
public class ActionOnBackPressedCallback : OnBackPressedCallback
{
    private readonly Action _action;

    public ActionOnBackPressedCallback(Action action) : base(true) => _action = action;

    public override void HandleOnBackPressed() => _action();
}
