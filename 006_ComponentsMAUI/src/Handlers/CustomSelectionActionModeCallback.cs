/*
 * Returning false from OnCreateActionMode makes Android abort the action mode, so no selection
 * toolbar appears for the view using this callback.
 */
using Android.Views;
using System;

namespace Components.MAUI.Handlers;

public class CustomSelectionActionModeCallback : Java.Lang.Object, ActionMode.ICallback
{
    public bool OnActionItemClicked(ActionMode? m, IMenuItem? i) => false;

    public bool OnCreateActionMode(ActionMode? mode, IMenu? menu) => false;

    public bool OnPrepareActionMode(ActionMode? mode, IMenu? menu) => true;

    public void OnDestroyActionMode(ActionMode? mode) { }
}
