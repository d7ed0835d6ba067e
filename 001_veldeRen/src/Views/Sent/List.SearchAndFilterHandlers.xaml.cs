using System.Diagnostics.CodeAnalysis;
using veldeRen.Classes.Extended;
using veldeRen.Classes.Helper.AppSpecific;
using veldeRen.Customs;
using veldeRen.Resources.Strings;
using veldeRen.ViewModels.Sent;

namespace veldeRen.Views.Sent;

[ExcludeFromCodeCoverage]
public partial class List : Classes.Base.VeldeRenPage
{
	public List()
	{
		InitializeComponent();
	}

    #region Event Handlers

	protected override void OnAppearing()
	{
        // The view model comes from BindingContext, so every step below tolerates it not being a
        // ListVM and then does nothing.
        var vm = BindingContext as ListVM;

        // The refresh command gets true only when Enums.IsListEmpty returns 0 for the current
        // SentSentListItem items; the same rule is used on pull-to-refresh.
        vm?.RefreshListCommand.Execute(Enums.IsListEmpty(vm.SentListItems?.OfType<Model.Sent.SentListItem>()) == 0);

        // The broker subscription made here is released in OnDisappearing, so each appearance
        // pairs with one disposal.
        broker = vm?.SubscribeToBroker();

        InitializeComponents(vm);

        base.OnAppearing();
	}

    protected override void OnDisappearing()
    {
        // The page can disappear without a subscription when the view model was missing, hence the
        // null check.
        if (broker != null)
            broker.DisposeToken.Dispose();

        base.OnDisappearing();
    }

    void SentListSearchBar_TextChanged(object? sender, TextChangedEventArgs? e)
    {
        var vm = BindingContext as ListVM;

        if (vm != null)
            vm.SentActivated = !SentListSearchBar.Text.IsEmpty() || vm.SentSelectedOriginIndex != 0 || vm.SentSelectedStatusIndex != 0;

        ApplyFilters(vm);
    }

    void SentListFilterPicker_Clicked(object? sender, EventArgs? e)
    {
        var vm = BindingContext as ListVM;

        if (vm != null)
            vm.SentActivated = !SentListSearchBar.Text.IsEmpty() || vm.SentSelectedOriginIndex != 0 || vm.SentSelectedStatusIndex != 0;

        ApplyFilters(vm);
    }

    void SentList_Refreshing(object? sender, EventArgs? e)
    {
        var vm = BindingContext as ListVM;

        OnSetWaitCursor(false);

        vm?.RefreshListCommand.Execute(Enums.IsListEmpty(vm.SentListItems?.OfType<Model.Sent.SentListItem>()) == 0);
    }

    void SentListSearch_Clicked(object? sender, EventArgs? e)
    {
        OnSetWaitCursor(true);
        // With the text cleared, only the two picker indexes can keep the filter active in the
        // check below.
        SentListSearchBar.Text = string.Empty;

        var vm = BindingContext as ListVM;

        if (vm != null)
            vm.SentActivated = !SentListSearchBar.Text.IsEmpty() || vm.SentSelectedOriginIndex != 0 || vm.SentSelectedStatusIndex != 0;

        ApplyFilters(vm);
    }

	void SentListGrouping_Changed(object? sender, CheckedChangedEventArgs? e)
	{
		var vm = BindingContext as ListVM;

		SentListEmptyDataView.IsVisible = false;
		SentListCollectionView.IsVisible = true;

		// The handler also fires for the radio being unchecked; only the newly checked one
		// regroups.
		if (e.Value)
        {
            if (sender == SentListGrouping1Radio)
            {
                OnSetWaitCursor(!SentListGrouping1Radio.IsChecked);

                // The three radios map to no grouping, origin only and date only, so the two flags
                // are never both true.
                vm.SentIsGroupedByOrigin = false;
                vm.SentIsGroupedByDate = false;

                vm.IsListRefreshing = true;
            }
            else if (sender == SentListGrouping2Radio)
            {
                OnSetWaitCursor(!SentListGrouping2Radio.IsChecked);

                vm.SentIsGroupedByOrigin = true;
                vm.SentIsGroupedByDate = false;

                vm.IsListRefreshing = true;
            }
            else if (sender == SentListGrouping3Radio)
            {
                OnSetWaitCursor(!SentListGrouping3Radio.IsChecked);

                vm.SentIsGroupedByOrigin = false;
                vm.SentIsGroupedByDate = true;

                vm.IsListRefreshing = true;
            }
        }
	}

    #endregion
}
