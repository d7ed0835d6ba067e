/*
 * Drives the page that shows the outcome of a payment. InitializeAsync reads a
 * PaymentResultParameters entry from the navigation parameters and maps its status onto three
 * status flags, the amount text and a localized header and description. It then works out which
 * buttons are visible from those flags and the current application flow. The three commands
 * navigate to the accounts list, back to the recharge page, or back to the page the current flow
 * came from, and two of them read PaymentResult, so they depend on InitializeAsync having stored
 * it. OnNavigatedTo routes the page's back button to GoBackCommand, and OnNavigatedFrom removes
 * that routing again.
 */
using System.Diagnostics.CodeAnalysis;
using Components.MAUI.Localization;
using veldeRen.Application.Contracts.Contexts;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Wrappers;
using veldeRen.Application.Models.Payments;
using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.Domain.Enums.Common;
using veldeRen.Domain.Enums.Payments;
using veldeRen.Helpers;
using veldeRen.Navigation.Interfaces;
using veldeRen.Services.Interfaces;
using veldeRen.ViewModels.Account;
using veldeRen.ViewModels.ZslObu.Monitoring;
using Prism.Navigation;

namespace veldeRen.ViewModels.Payments;

public class PaymentResultVM : VeldeRenBindableBase
{
    private readonly ICurrentApplicationFlowService _currentApplicationFlowService;
    private readonly IExecutionWrapper _executionWrapper;
    private readonly IBackendCommunicationHelper _backendCommunicationHelper;
    private readonly IPageBehaviorService _pageBehaviorService;
    /// <summary>
    /// Assigned only by InitializeAsync, and only when the expected parameter is present;
    /// TryAgainCommand and GoBackCommand read it through PaymentResult.
    /// </summary>
    private PaymentResultParameters _paymentResultParams;
    /// <summary>
    /// After the status switch in InitializeAsync, exactly one of these three flags is true:
    /// Success sets IsSuccess, Pending and Unknown set IsInProgress, and Error or any other status
    /// sets IsFailureOrTimeout.
    /// </summary>
    private bool _isSuccess;
    private bool _isInProgress;
    private bool _isFailureOrTimeout;
    private string? _paymentResultAmount;
    private string? _paymentResultHeader;
    private string? _paymentResultDescription;
    /// <summary>
    /// Also drives button visibility. Only the Error status sets it to false, which shows the
    /// Finish button instead of the navigation buttons.
    /// </summary>
    private bool _showAmount;
    private bool _isTryAgainButtonVisible;
    private bool _isGoBackToAccountsButtonVisible;
    private bool _isGoBackToHomeButtonVisible;
    private bool _isGoBackButtonVisible;
    private bool _isFinishButtonVisible;

    public PaymentResultVM(
        IETollNavigationService veldeRenNavigationService,
        IUserContext userContext,
        IExecutionWrapper executionWrapper,
        ICurrentApplicationFlowService currentApplicationFlowService,
        IBackendCommunicationHelper backendCommunicationHelper,
        IPageBehaviorService pageBehaviorService)
    {
        _executionWrapper = executionWrapper;
        _currentApplicationFlowService = currentApplicationFlowService;
        _backendCommunicationHelper = backendCommunicationHelper;
        _pageBehaviorService = pageBehaviorService;

        // The billing accounts are fetched inside the network-required wrapper before navigating,
        // and the result is passed to the list page under BillingAccountListVM's parameter key.
        // CancellationToken.None means the fetch cannot be cancelled.
        GoBackToAccountsCommand = new ApplicationCommand(async () =>
        {
            await _executionWrapper.ExecuteWithNetworkRequiredAsync(async () =>
            {
                await veldeRenNavigationService.NavigateAsync("BillingAccountList", NavigationParametersHelper.BuildParameters(
                            NavigationParametersHelper.ValueIs(BillingAccountListVM.BillingAccountsNavigationParameter, await userContext.GetBillingAccounts(CancellationToken.None))),
                            false, false, false, true);
            });
        });
        // Returns to the recharge page with the same billing account from PaymentResult, passed
        // under the "BillingAccountDto" key. Unlike the accounts command, it is not wrapped in a
        // network check.
        TryAgainCommand = new ApplicationCommand(async () =>
        {
            await veldeRenNavigationService.NavigateAsync("BillingAccountRecharge", NavigationParametersHelper.BuildParameters(
                        NavigationParametersHelper.ValueIs("BillingAccountDto", PaymentResult.BillingAccount)),
                        false, false, false, false);
        });
        // The branch is chosen by the current flow. Both configuration flows receive PaymentResult
        // back so they can react to the outcome. InitiateRide and RideAssistant instead receive
        // SelectVehicleCanceled set to true. MonitoringInProgress returns with no parameters, and
        // every other flow navigates to Home.
        GoBackCommand = new ApplicationCommand(async () =>
        {
            if (_currentApplicationFlowService.Get() == ApplicationFlow.RideConfiguration)
            {
                await veldeRenNavigationService.GoBackToAsync("RideConfiguration", NavigationParametersHelper.BuildParameters(
                            NavigationParametersHelper.ValueIs(nameof(PaymentResult), PaymentResult)));
            }
            else if (_currentApplicationFlowService.Get() is ApplicationFlow.InitiateRide or ApplicationFlow.RideAssistant)
            {
                await veldeRenNavigationService.GoBackToAsync("RideInProgress", NavigationParametersHelper.BuildParameters(
                            NavigationParametersHelper.ValueIs("SelectVehicleCanceled", true)));
            }
            else if (_currentApplicationFlowService.Get() == ApplicationFlow.MonitoringInProgress)
            {
                await veldeRenNavigationService.GoBackToAsync(InProgressVM.NavigationId);
            }
            else if (_currentApplicationFlowService.Get() == ApplicationFlow.MonitoringConfiguration)
            {
                await veldeRenNavigationService.GoBackToAsync(ConfigurationVM.NavigationId, NavigationParametersHelper.BuildParameters(
                            NavigationParametersHelper.ValueIs(nameof(PaymentResult), PaymentResult)));
            }
            else
            {
                await veldeRenNavigationService.NavigateAsync("Home", null, false, false, true, true);
            }
        });
    }

    public PaymentResultParameters PaymentResult
    {
        get { return _paymentResultParams; }
        set { SetProperty(ref _paymentResultParams, value); }
    }

    public bool IsSuccess
    {
        get { return _isSuccess; }
        set { SetProperty(ref _isSuccess, value); }
    }

    public bool IsInProgress
    {
        get { return _isInProgress; }
        set { SetProperty(ref _isInProgress, value); }
    }

    public bool IsFailureOrTimeout
    {
        get { return _isFailureOrTimeout; }
        set { SetProperty(ref _isFailureOrTimeout, value); }
    }

    public string? PaymentResultAmount
    {
        get { return _paymentResultAmount; }
        set { SetProperty(ref _paymentResultAmount, value); }
    }

    public string? PaymentResultHeader
    {
        get { return _paymentResultHeader; }
        set { SetProperty(ref _paymentResultHeader, value); }
    }

    public string? PaymentResultDescription
    {
        get { return _paymentResultDescription; }
        set { SetProperty(ref _paymentResultDescription, value); }
    }

    public bool ShowAmount
    {
        get { return _showAmount; }
        set { SetProperty(ref _showAmount, value); }
    }

    public bool IsTryAgainButtonVisible
    {
        get { return _isTryAgainButtonVisible; }
        set { SetProperty(ref _isTryAgainButtonVisible, value); }
    }

    public bool IsGoBackToAccountsButtonVisible
    {
        get { return _isGoBackToAccountsButtonVisible; }
        set { SetProperty(ref _isGoBackToAccountsButtonVisible, value); }
    }

    public bool IsGoBackToHomeButtonVisible
    {
        get { return _isGoBackToHomeButtonVisible; }
        set { SetProperty(ref _isGoBackToHomeButtonVisible, value); }
    }

    public bool IsGoBackButtonVisible
    {
        get { return _isGoBackButtonVisible; }
        set { SetProperty(ref _isGoBackButtonVisible, value); }
    }

    public bool IsFinishButtonVisible
    {
        get { return _isFinishButtonVisible; }
        set { SetProperty(ref _isFinishButtonVisible, value); }
    }

    public ApplicationCommand GoBackToAccountsCommand { get; }
    public ApplicationCommand TryAgainCommand { get; }
    public ApplicationCommand GoBackCommand { get; }

    public override async Task InitializeAsync([NotNull] INavigationParameters parameters)
    {
        // When the entry is missing or has another type, the method returns before calling
        // base.InitializeAsync. All flags and visibility properties then keep their default false,
        // so no button is shown.
        if (parameters[nameof(PaymentResultParameters)] is not PaymentResultParameters paymentResult)
        {
            return;
        }

        PaymentResult = paymentResult;
        // Built by string concatenation with a fixed currency suffix; for example, an Amount of 50
        // gives "50 PLN".
        PaymentResultAmount = paymentResult.Amount + " PLN";

        switch (paymentResult.PaymentStatus)
        {
            case PaymentStatus.Success:
                // The status refresh runs before any flag is set, so the result page stays blank
                // until it returns. It asks for the accounts to be updated so balances reflect the
                // completed top-up.
                await _executionWrapper.ExecuteWithNetworkRequiredAsync(async () => await _backendCommunicationHelper.SetStatusAsync(CancellationToken.None, updateAccounts: true),
                    true, null, true, true);
                IsSuccess = true;
                IsInProgress = false;
                IsFailureOrTimeout = false;
                ShowAmount = true;
                PaymentResultHeader = LocalizationResourceManager.Instance["CompletedSuccessfully"].ToString();
                PaymentResultDescription = LocalizationResourceManager.Instance["PaymentSuccessfulDescription"].ToString();
                break;

            // With ShowAmount false, the visibility step below shows only the Finish and Try Again
            // buttons, whatever the flow.
            case PaymentStatus.Error:
                IsSuccess = false;
                IsInProgress = false;
                IsFailureOrTimeout = true;
                ShowAmount = false;
                PaymentResultHeader = LocalizationResourceManager.Instance["PaymentError"].ToString();
                PaymentResultDescription = LocalizationResourceManager.Instance["PaymentFailureShortDescription"].ToString();
                break;

            case PaymentStatus.Pending:
                IsSuccess = false;
                IsInProgress = true;
                IsFailureOrTimeout = false;
                ShowAmount = true;
                PaymentResultHeader = LocalizationResourceManager.Instance["PaymentInProgress"].ToString();
                PaymentResultDescription = LocalizationResourceManager.Instance["PaymentInProgressDescription"].ToString();
                break;

            // Uses the same flags and header as Pending and differs only in the description key.
            case PaymentStatus.Unknown:
                IsSuccess = false;
                IsInProgress = true;
                IsFailureOrTimeout = false;
                ShowAmount = true;
                PaymentResultHeader = LocalizationResourceManager.Instance["PaymentInProgress"].ToString();
                PaymentResultDescription = LocalizationResourceManager.Instance["PaymentUnknownDescription"].ToString();
                break;

            // Covers any status not matched above. Unlike Error, it keeps the amount visible and
            // appends the backend's error details to the localized description.
            default:
                IsSuccess = false;
                IsInProgress = false;
                IsFailureOrTimeout = true;
                ShowAmount = true;
                PaymentResultHeader = LocalizationResourceManager.Instance["PaymentError"].ToString();
                PaymentResultDescription = LocalizationResourceManager.Instance["PaymentFailureDescription"].ToString();

                // If ErrorTitle is "Declined" and ErrorMessage is "Card expired", the result is
                // "<description> Declined. Card expired". With an empty title, only the message is
                // appended: "<description> Card expired".
                if (!string.IsNullOrEmpty(paymentResult.ErrorTitle) || !string.IsNullOrEmpty(paymentResult.ErrorMessage))
                {
                    PaymentResultDescription = !string.IsNullOrEmpty(paymentResult.ErrorTitle)
                        ? $"{PaymentResultDescription} {paymentResult.ErrorTitle}. {paymentResult.ErrorMessage}"
                        : $"{PaymentResultDescription} {paymentResult.ErrorMessage}";
                }

                break;
        }

        // Worked cases: Success outside the listed flows shows Home and Accounts, and Success
        // inside them shows only Go Back. An unmatched failure status shows Home and Try Again
        // outside those flows, or Go Back and Try Again inside them. Accounts appears only for
        // Success, Pending or Unknown outside those flows.
        IsFinishButtonVisible = !ShowAmount;
        IsGoBackToHomeButtonVisible = ShowAmount && IsNotInConfigurationOrRide();
        IsGoBackToAccountsButtonVisible = (IsSuccess || IsInProgress) && IsNotInConfigurationOrRide();
        IsGoBackButtonVisible = ShowAmount && !IsNotInConfigurationOrRide();
        IsTryAgainButtonVisible = IsFailureOrTimeout;

        // Called after every display property is set, so the base runs with the page state already
        // filled in.
        await base.InitializeAsync(parameters);
    }

    public override void OnNavigatedTo(INavigationParameters parameters)
    {
        // Makes the page's back button run the same flow-dependent navigation as the Go Back
        // button instead of the default back behaviour.
        _pageBehaviorService.InsertPageCustomBackButtonAction(new Action(GoBackCommand.Execute));
        base.OnNavigatedTo(parameters);
    }

    public override void OnNavigatedFrom(INavigationParameters parameters)
    {
        // Removes the action registered in OnNavigatedTo so it does not keep handling the back
        // button after this page is left.
        _pageBehaviorService.RemovePageCustomBackButtonAction();
        base.OnNavigatedFrom(parameters);
    }

    /// <summary>
    /// Lists the same five flows that GoBackCommand sends to a specific page. The Go Back button is
    /// therefore shown only when that command has a flow-specific target, and the Home button
    /// otherwise. The flow is read again for each comparison.
    /// </summary>
    private bool IsNotInConfigurationOrRide()
        => _currentApplicationFlowService.Get() != ApplicationFlow.MonitoringConfiguration
        && _currentApplicationFlowService.Get() != ApplicationFlow.RideConfiguration
        && _currentApplicationFlowService.Get() != ApplicationFlow.InitiateRide
        && _currentApplicationFlowService.Get() != ApplicationFlow.RideAssistant
        && _currentApplicationFlowService.Get() != ApplicationFlow.MonitoringInProgress;
}
