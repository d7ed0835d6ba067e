/*
 * Binds the fragment's view to its data: the title text view, and a RecyclerView that lists
 * _buttons through an adapter and a vertical linear layout manager.
 */
using System;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using _Microsoft.Android.Resource.Designer;
using View = Android.Views.View;

namespace Components.MAUI.Handlers.Fragments;

public partial class ActionSheetFragment
{
    /// <summary>Fills the sheet: the title (when given) and one button per item; a tapped item closes the sheet.</summary>
    private void SetButtons(View view)
    {
        if (view.FindViewById<TextView>(Resource.Id.action_sheet_title) is { } titleView)
        {
            titleView.Text = _title;
            titleView.Visibility = string.IsNullOrEmpty(_title) ? Android.Views.ViewStates.Gone : Android.Views.ViewStates.Visible;
        }

        // If the list view is missing, the method returns before the layout manager and adapter
        // fields are set.
        if (view.FindViewById<RecyclerView>(Resource.Id.action_sheet_recycler_view) is not { } recyclerView)
            return;

        _linearLayoutManager = new LinearLayoutManager(view.Context);
        // The adapter reports completion through OnActionCompleted, with no sender and empty event
        // args.
        _actionSheetAdapter = new ActionSheetAdapter(_buttons, () => OnActionCompleted(null, EventArgs.Empty));
        recyclerView.SetLayoutManager(_linearLayoutManager);
        recyclerView.SetAdapter(_actionSheetAdapter);
    }
}
