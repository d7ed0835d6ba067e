/*
 * Code-behind for the sent-items list page: the constructor binds the collection, the refresh
 * state and the notification command to the ListVM view model. One handler passes the view model's
 * toast state to the page's toast display, and a load handler dequeues a queued message whenever
 * one is flagged new.
 */
using veldeRen.Contracts;
using veldeRen.Model.Infrastructure;
using veldeRen.Model.Sent;
using veldeRen.ViewModels.Sent;
using Prism.Navigation;
using static veldeRen.Dialogs.ListeningToggleDialog;
using veldeRen.Model.Common;
using veldeRen.Customs;
using AutoMapper;
using veldeRen.Helpers;
using Microsoft.Maui.Controls;
using System.Diagnostics;
using veldeRen.Classes.Base;

namespace veldeRen.Views.Sent;

public partial class List : VeldeRenPage
{
	private ListVM _viewModel;

	public List()
	{
		this.InitializeComponent();
		// The as cast leaves _viewModel null if the page's ViewModel is not a ListVM.
		_viewModel = ViewModel as ListVM;
        SentListCollectionView.SetBinding(ItemsView.ItemsSourceProperty, static (ListVM view) => view.SentListItems);
        // TwoWay lets the pull-to-refresh gesture set IsListRefreshing, and the view model
        // clearing it stops the spinner.
        SentListRefreshView.SetBinding(RefreshView.IsRefreshingProperty, static (ListVM view) => view.IsListRefreshing, BindingMode.TwoWay);
        this.SetBinding(NotificationClickCommandProperty, static (ListVM view) => view.AssignIdWithSentCommand);
	}

	private void SuccessfulReceivedListEventHandler(object sender, EventArgs e)
	{
		var items = ((IToastableViewModel)_viewModel).ToastMessage;
		HandlerToastMessageEvent(items.IsStateChanged, items.IS_Success_Toast, items.IsShowToast);
	}

    private void VerticalStackLayout_Loaded_1(object sender, EventArgs e)
    {
        try
        {
            // Returns early unless at least one queued message is marked new.
            if (!TransactionMessageHandlerHelper.Messages.Any(m => m.IsNew))
                return;

            // The returned value is discarded, and any exception is only written to debug output
            // so the layout still loads.
            _ = TransactionMessageHandlerHelper.DequeueInQueueMessage();
        }
        catch (Exception ex)
        {
            Debug.Write(ex);
        }
    }
}
