/*
 * Action mode callback whose OnCreateActionMode returns false, so Android aborts the action mode
 * and no floating text toolbar is shown.
 */
using Android.Views;

namespace Components.MAUI.Handlers;

public class CustomInsertionActionModeCallback : Java.Lang.Object, ActionMode.ICallback
{
    public bool OnCreateActionMode(ActionMode? mode, IMenu? menu) => false;

    public bool OnActionItemClicked(ActionMode? m, IMenuItem? i) => false;

    public bool OnPrepareActionMode(ActionMode? mode, IMenu? menu) => true;

    public void OnDestroyActionMode(ActionMode? mode) { }
}
