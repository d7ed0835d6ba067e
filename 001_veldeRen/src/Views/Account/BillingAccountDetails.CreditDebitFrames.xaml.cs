/*
 * Builds the billing account page around its view model and exposes its credit and debit frames to
 * other code.
 */
using veldeRen.Classes.Base;
using veldeRen.ViewModels.Account;

namespace veldeRen.Views.Account;

public partial class BillingAccountDetails : VeldeRenPanelPage
{
    public BillingAccountDetails(BillingAccountDetailsVM viewModel)
    {
        InitializeComponent();
        // Assigned after InitializeComponent so the page's bindings resolve against this view
        // model.
        BindingContext = viewModel;
    }

    /// <summary>
    /// Read-only getters, so outside code can use the frames but cannot replace them.
    /// </summary>
    public Frame CreditFrame => _creditFrame;
    public Frame DebitFrame => _debitFrame;
}
