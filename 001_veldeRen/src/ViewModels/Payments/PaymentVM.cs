/*
 * Runs one payment page from start to result. OnNavigatedTo starts the payment through the
 * payments service and exposes the returned address as Url. It also starts a ten-minute timer
 * whose events show a countdown at the warning milestone and a timeout popup at the end. The
 * hardware or custom back action runs CloseCommand, which resets the timer and shows the cancelled
 * popup. FinishPaymentAsync receives the response parameters and stops the timer. It either goes
 * back, shows an error, or finishes the payment through the service. It then records a local
 * notification when the server sent none, raises the success event on success, and navigates to
 * PaymentResult.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Wrappers;
using veldeRen.Application.Features.NotificationHistory.Commands.Add;
using veldeRen.Application.Models;
using veldeRen.Application.Models.Payments;
using veldeRen.Classes.Base;
using veldeRen.Contexts.Contracts;
using veldeRen.Customs;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Enums.Common;
using veldeRen.Domain.Enums.Payments;
using veldeRen.Domain.Models.Common;
using veldeRen.Domain.Models.Payments;
using veldeRen.Infrastructure.EventHandlers;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Interfaces;
using veldeRen.Popups.Payments;
using veldeRen.Services.Interfaces;
using MediatR;
using Prism.Navigation;

namespace veldeRen.ViewModels.Payments;

public class PaymentVM : VeldeRenBindableBase
{
    /// <summary>
    /// The constructor subscribes to Updated and MilestoneReached on this timer. Start, Reset and
    /// Stop are the only other calls made on it.
    /// </summary>
    private readonly IETollTimer                                           _veldeRenTimer;
    private readonly IPaymentsService                                      _paymentsService;
    private readonly IETollNavigationService                               _navigationService;
    private readonly IETollPopupNavigationService                          _popupNavigation;
    private readonly IPopupCreator<PaymentCancelledPopup>                  _paymentCancelledPopupCreator;
    private readonly IPopupCreator<PaymentTimeoutPopup>                    _paymentTimeoutPopupCreator;
    private readonly IMediator                                             _mediator;
    private readonly INotificationsHelper                                  _notificationsHelper;
    private readonly IPageBehaviorService                                  _pageBehaviorService;
    private readonly IExecutionWrapper                                     _executionWrapper;
    private readonly IPaymentSucceedDelayedEventHandler                    _paymentSucceedDelayedEventHandler;
    private readonly IDateTimeService                                      _dateTimeService;

    private string _url;

    private BillingAccountDto _billingAccount;

    private double _amount;

    private bool _showTimer;

    private TimeSpan _timeLeft;
    /// <summary>
    /// Set once in OnNavigatedTo and also written into the start parameters' Date, so the service
    /// and the success notification text use the same moment.
    /// </summary>
    private DateTimeOffset _transactionStartTime;

    public string Url
    {
        get => _url;
        set => SetProperty(ref _url, value);
    }

    public BillingAccountDto BillingAccount
    {
        get => _billingAccount;
        set => SetProperty(ref _billingAccount, value);
    }

    public double Amount
    {
        get => _amount;
        set => SetProperty(ref _amount, value);
    }

    public bool ShowTimer
    {
        get => _showTimer;
        set => SetProperty(ref _showTimer, value);
    }

    public TimeSpan TimeLeft
    {
        get => _timeLeft;
        set => SetProperty(ref _timeLeft, value);
    }

    public ApplicationCommand CloseCommand { get; }

    public PaymentVM(
        IPaymentsService                                                        paymentsService,
        IETollNavigationService                                                 navigationService,
        IETollTimer                                                             veldeRenTimer,
        IETollPopupNavigationService                                            popupNavigation,
        IPopupCreator<PaymentCancelledPopup>                                    paymentCancelledPopupCreator,
        IPopupCreator<PaymentTimeoutPopup>                                      paymentTimeoutPopupCreator,
        IMediator                                                               mediator,
        INotificationsHelper                                                    notificationsHelper,
        IPageBehaviorService                                                    pageBehaviorService,
        IExecutionWrapper                                                       executionWrapper,
        IPaymentSucceedDelayedEventHandler                                      paymentSucceedDelayedEventHandler,
        IDateTimeService                                                        dateTimeService)
    {
        _paymentsService                   = paymentsService;
        _navigationService                 = navigationService;
        _popupNavigation                   = popupNavigation;
        _paymentCancelledPopupCreator      = paymentCancelledPopupCreator;
        _paymentTimeoutPopupCreator        = paymentTimeoutPopupCreator;
        _mediator                          = mediator;
        _veldeRenTimer                        = veldeRenTimer;
        _notificationsHelper               = notificationsHelper;
        _pageBehaviorService               = pageBehaviorService;
        _executionWrapper                  = executionWrapper;
        _paymentSucceedDelayedEventHandler = paymentSucceedDelayedEventHandler;
        _dateTimeService                   = dateTimeService;
        CloseCommand                       = new ApplicationCommand(async () =>
        {
            await OnCancelAsync();
        });
        // Updated feeds TimeLeft on every tick. MilestoneReached drives the warning countdown and
        // the timeout popup.
        _veldeRenTimer.Updated           += OnUpdated;
        _veldeRenTimer.MilestoneReached  += OnMilestoneReached;
    }

    public override async void OnNavigatedTo([NotNull] INavigationParameters parameters)
    {
        // Registered before the parameter check, so the back button runs CloseCommand even when no
        // payment was started.
        _pageBehaviorService.InsertPageCustomBackButtonAction(() =>
        {
            CloseCommand.Execute();
        });

        // A missing or mistyped StartPaymentParameters entry returns here, so no payment is
        // started and the timer never runs.
        if (parameters["StartPaymentParameters"] is not StartPaymentParameters startPaymentParameters)
        {
            return;
        }
        
        _transactionStartTime = startPaymentParameters.Date = _dateTimeService.NowOffset;
        
        // If the wrapped delegate does not assign it, this default instance is what the Success
        // check below reads.
        StartPaymentResult result = new StartPaymentResult();
        await _executionWrapper.ExecuteWithNetworkRequiredAsync(async () =>
        {
            result = await _paymentsService.Start(startPaymentParameters);
        });
        
        // Amount and BillingAccount are set before the success check, so the error result page
        // also receives them.
        Amount = startPaymentParameters.Amount;
        if (parameters["BillingAccountDto"] is BillingAccountDto billingAccount)
        {
            BillingAccount = billingAccount;
        }

        if (result.Success)
        {
            Url = result.Address;

            // The ten minutes are the whole window for the payment; the timer reports the warning
            // and timeout milestones from this start.
            _veldeRenTimer.Start(TimeSpan.FromMinutes(10));
        }
        else
        {
            // On a failed start no timer runs, and the service's error title and message go
            // straight to the result page.
            await _navigationService.NavigateAsync("PaymentResult", new NavigationParameters
            {
                {
                    "PaymentResultParameters", new PaymentResultParameters
                    {
                        Amount          = Amount,
                        PaymentStatus   = PaymentStatus.Error,
                        BillingAccount  = _billingAccount,
                        ErrorTitle      = result.ErrorTitle,
                        ErrorMessage    = result.ErrorMessage
                    }
                }
            });
        }
    }

    public override async void OnNavigatedFrom(INavigationParameters parameters)
    {
        // Runs on every navigation away, including to PaymentResult, so neither the countdown nor
        // the custom back action outlives the page.
        StopTimer();
        _pageBehaviorService.RemovePageCustomBackButtonAction();
        base.OnNavigatedFrom(parameters);
    }

    public async void OnMilestoneReached(object? sender, TimerMilestone milestone)
    {
        // Only WarningTime and Timeout are handled; any other milestone is ignored.
        switch (milestone)
        {
            case TimerMilestone.WarningTime:
                ShowTimer = true;
                break;
            case TimerMilestone.Timeout:
                await OnTimeoutAsync();
                break;
        }
    }

    private void OnUpdated(object? sender, TimeSpan timeLeft)
    {
        TimeLeft = timeLeft;
    }

    private static bool IsPaymentCancelled(FinishPaymentParameters parameters)
    {
        // The property pattern is false for a null argument, so null parameters fall through to
        // the service finish call.
        return parameters is { ResponseCode: 7001 };
    }

    private static bool IsPaymentFailure(FinishPaymentParameters parameters)
    {
        return parameters is { ResponseCode: 7012 };
    }

    public async Task FinishPaymentAsync(FinishPaymentParameters parameters)
    {
        // Stopping first keeps a timeout popup from appearing while the payment is being finished
        // or the result page is opening.
        StopTimer();

        if (IsPaymentCancelled(parameters))
        {
            // A cancelled response just returns to the previous page, without calling the service
            // or showing a result page.
            await _navigationService.GoBackAsync();
            return;
        }

        if (IsPaymentFailure(parameters))
        {
            // A failure response shows the error result without calling the service, so no error
            // title or message is passed.
            await _navigationService.NavigateAsync("PaymentResult", new NavigationParameters
            {
                {
                    "PaymentResultParameters", new PaymentResultParameters
                    {
                        PaymentStatus  = PaymentStatus.Error,
                        Amount         = Amount,
                        BillingAccount = _billingAccount
                    }
                }
            });
            return;
        }

        var result = new FinishPaymentResult();
        // If the wrapped delegate does not assign it, result stays at its default. exResult
        // reports whether the wrapped call itself succeeded.
        var exResult = await _executionWrapper.ExecuteWithNetworkRequiredAsync(async () =>
        {
            result = await _paymentsService.Finish(parameters);
        });

        var resultParams = new PaymentResultParameters
        {
            Amount         = Amount,
            PaymentStatus  = CreatePaymentStatus(result),
            BillingAccount = _billingAccount,
            ErrorMessage   = result.ErrorMessage,
            ErrorTitle     = result.ErrorTitle,
            NotificationSent = result.NotificationSent
        };
        
        // A failed wrapped call overrides whatever status CreatePaymentStatus derived from result.
        if (!exResult.IsSuccess)
            resultParams.PaymentStatus = PaymentStatus.ConnectionLost;
        
        // Runs after the ConnectionLost override, and CreateMessage only handles Success and
        // InProgress, so ConnectionLost and Error record nothing.
        await CreateMessage(resultParams);

        if (resultParams.PaymentStatus == PaymentStatus.Success)
        {
            // Raised only for Success, and before navigation, so InProgress and failed payments
            // never raise it.
            _paymentSucceedDelayedEventHandler.InvokePaymentSucceed();
        }

        await _navigationService.NavigateAsync("PaymentResult", new NavigationParameters
        {
            {
                "PaymentResultParameters", resultParams
            }
        });
    }

    public void ResetTimer()
    {
        ShowTimer = false;
        // Unlike StopTimer, this calls Reset on the timer; both hide the countdown.
        _veldeRenTimer.Reset();
    }

    public void StopTimer()
    {
        ShowTimer = false;
        _veldeRenTimer.Stop();
    }

    private async Task OnTimeoutAsync()
    {
        StopTimer();
        await _popupNavigation.PushAsync(_paymentTimeoutPopupCreator.Create());
    }

    private async Task OnCancelAsync()
    {
        ResetTimer();
        await _popupNavigation.PushAsync(_paymentCancelledPopupCreator.Create());
    }
    
    private PaymentStatus CreatePaymentStatus(FinishPaymentResult result)
    {
        // InProgress is checked first, so a result with InProgress and Success both true maps to
        // InProgress. Success alone gives Success, and anything else gives Error.
        if (result.InProgress)
        {
            return PaymentStatus.InProgress;
        }

        if (!result.Success)
            return PaymentStatus.Error;

        return PaymentStatus.Success;
    }
    
    private async Task CreateMessage(PaymentResultParameters resultParams)
    {
        // When the server already sent a notification, no local message is added for any status.
        if (resultParams.NotificationSent) return;
        
        if (resultParams.PaymentStatus == PaymentStatus.Success)
        {
            // The success text uses the transaction start time formatted invariantly as
            // "dd.MM.yyyy HH:mm", with an empty string when AccountName is null.
            await AddMessage(_notificationsHelper.CreateLocalizedNotification(Resources.Localization.Localization.ResourceManager,
                "NotificationsToppedUpAmountHeader",
                "NotificationsTopUpAmount",
                BillingAccount.AccountName ?? string.Empty, BillingAccount.AccountId, Amount,
                _transactionStartTime.ToString("dd.MM.yyyy HH:mm", System.Globalization.CultureInfo.InvariantCulture)));
        }

        if (resultParams.PaymentStatus == PaymentStatus.InProgress)
        {
            // The in-progress text uses today's local date as "dd.MM.yyyy" rather than the start
            // time, and passes it before Amount, unlike the success call.
            await AddMessage(_notificationsHelper.CreateLocalizedNotification(Resources.Localization.Localization.ResourceManager,
                "NotificationsTopUpAmountHeader",
                "NotificationsPaymentInProgressDescription",
                BillingAccount.AccountName ?? string.Empty, BillingAccount.AccountId, DateTime.Now.Date.ToString("dd.MM.yyyy", System.Globalization.CultureInfo.InvariantCulture), Amount));
        }
    }
    
    private async Task AddMessage(string messageJson)
    {
        // Stores the notification JSON in the history as a Message entry, with every other text
        // field left empty.
        await _mediator.Send(new AddNotificationHistoryCommand(
            NotificationType.Message,
            string.Empty,
            string.Empty,
            messageJson,
            string.Empty,
            string.Empty));
    }
}
