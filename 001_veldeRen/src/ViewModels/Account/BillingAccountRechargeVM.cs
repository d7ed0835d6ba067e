/*
 * Drives the screen for topping up a billing account. The amount comes either from typed text or
 * from a preset, and the two stay in step: choosing a preset writes its text into the input, and
 * typing a different amount clears the preset. Every input change reruns validation against the
 * account's recharge limits, which sets an error text and a flag the view can bind to. Charging
 * reparses the amount and navigates to the payment page with the payment parameters and the
 * account. Going back picks its target page from the current application flow.
 */
using System.Collections.ObjectModel;
using Components.MAUI.Localization;
using Components.MAUI.Settings;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Wrappers;
using veldeRen.Application.Models;
using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.Domain.Enums.Common;
using veldeRen.Domain.Models.Payments;
using veldeRen.Helpers;
using veldeRen.Navigation.Interfaces;
using veldeRen.Services.Interfaces;
using Prism.Common;
using Prism.Navigation;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace veldeRen.ViewModels.Account;

public class BillingAccountRechargeVM : VeldeRenBindableBase
{
    private readonly IETollNavigationService _veldeRenNavigationService;
    private readonly IAppSettingsService _appSettingsService;
    private readonly IExecutionWrapper _executionWrapper;
    private readonly IPageBehaviorService _pageBehaviorService;

    /// <summary>
    /// Set from navigation parameters. VerifyAmount and ChargeAccount dereference it, so it must be
    /// set before any amount is entered or charged.
    /// </summary>
    private BillingAccountDto _billingAccount;
    private string _inputAmount;
    private string _errorText;
    private bool _isCorrectAmountInserted;
    private AccountRechargeValue _selectedRechargeValue;

    public BillingAccountDto BillingAccount
    {
        get => _billingAccount;
        set
        {
            SetProperty(ref _billingAccount, value);
        }
    }

    public string InputAmount
    {
        get => _inputAmount;
        set
        {
            SetProperty(ref _inputAmount, value);
            // Validation runs after the value is stored, so TryParseAmount parses the new text.
            VerifyAmount();

            // Clearing the input also clears the selected preset, so no preset stays selected
            // beside an empty field.
            if (value is null)
            {
                SelectedRechargeValue = null;
            }
        }
    }

    public string ErrorText
    {
        get => _errorText;
        set
        {
            SetProperty(ref _errorText, value);
        }
    }

    public bool IsCorrectAmountInserted
    {
        get => _isCorrectAmountInserted;
        set
        {
            SetProperty(ref _isCorrectAmountInserted, value);
        }
    }

    public AccountRechargeValue SelectedRechargeValue
    {
        get => _selectedRechargeValue;
        set
        {
            SetProperty(ref _selectedRechargeValue, value);
            // Writing the preset into InputAmount triggers validation. For example, choosing 100
            // sets the input to "100", which parses back to 100 and matches the preset, so the
            // preset stays selected and no loop occurs.
            if (value is not null)
            {
                InputAmount = value.Value.ToString(CultureInfo.CurrentCulture);
            }
        }
    }

    public ApplicationCommand ChargeAccountCommand { get; set; }
    public ApplicationCommand ValidateAmountCommand { get; set; }
    public ApplicationCommand GoBackCommand { get; set; }

    /// <summary>
    /// The offered presets; only Value is read here, when a preset is selected.
    /// </summary>
    public ObservableCollection<AccountRechargeValue> RechargeValues { get; init; } =
    [
        new AccountRechargeValue { ValueString = "20 PLN", Value = 20 },
        new AccountRechargeValue { ValueString = "100 PLN", Value = 100 },
        new AccountRechargeValue { ValueString = "200 PLN", Value = 200 },
        new AccountRechargeValue { ValueString = "500 PLN", Value = 500 },
    ];

    public BillingAccountRechargeVM(IETollNavigationService veldeRenNavigationService, IAppSettingsService appSettingsService, IExecutionWrapper executionWrapper, 
        ICurrentApplicationFlowService currentApplicationFlowService, IPageBehaviorService pageBehaviorService)
    {
        _veldeRenNavigationService = veldeRenNavigationService;
        _appSettingsService = appSettingsService;
        _executionWrapper = executionWrapper;
        _pageBehaviorService = pageBehaviorService;

        ChargeAccountCommand = new ApplicationCommand(async () => await ChargeAccount());
        ValidateAmountCommand = new ApplicationCommand(VerifyAmount);
        // The flow is read each time the command runs. Ride start returns to RideConfiguration,
        // the vehicle-selection flows return to RideInProgress flagged as canceled, and any other
        // flow goes back one page.
        GoBackCommand = new ApplicationCommand(async () => 
        {
            if (currentApplicationFlowService.Get() == ApplicationFlow.RideStart)
            {
                await veldeRenNavigationService.GoBackToAsync("RideConfiguration");
            }
            else if (currentApplicationFlowService.Get() is ApplicationFlow.SelectVehicle or ApplicationFlow.AddVehicleToActiveIncident)
            {
                await veldeRenNavigationService.GoBackToAsync("RideInProgress", NavigationParametersHelper.BuildParameters(
                    NavigationParametersHelper.ValueIs("SelectVehicleCanceled", true)));
            }
            else
            {
                await veldeRenNavigationService.GoBackAsync();
            }
        });
    }

    public override void OnNavigatedTo([NotNull] INavigationParameters parameters)
    {
        if (parameters.ContainsKey("BillingAccountDto"))
        {
            BillingAccount = parameters.GetValue<BillingAccountDto>("BillingAccountDto");
        }

        // Routes the page's custom back button through GoBackCommand so it uses the same
        // flow-based target; OnNavigatedFrom removes the action again.
        _pageBehaviorService.InsertPageCustomBackButtonAction(() => GoBackCommand.Execute());

        base.OnNavigatedTo(parameters);
    }

    public override void OnNavigatedFrom(INavigationParameters parameters)
    {
        _pageBehaviorService.RemovePageCustomBackButtonAction();

        base.OnNavigatedFrom(parameters);
    }

    private async Task ChargeAccount()
    {
        // An unparseable or missing amount clears the input. Through the setters this marks the
        // amount incorrect and deselects any preset.
        if (!TryParseAmount(out double amount))
        {
            InputAmount = null;
            return;
        }

        NavigationParameters parameters = new()
        {
            { "StartPaymentParameters", new StartPaymentParameters() 
            { 
                Amount = amount,
                BillingAccountId = BillingAccount.AccountId, 
                ReturnUrl = _appSettingsService.GetConfigValue("PAYMENT_RETURN_URL") 
            } },
            { "BillingAccountDto", BillingAccount }
        };

        // Navigation to PaymentView runs inside the wrapper's network-required execution, with the
        // prepared parameters.
        await _executionWrapper.ExecuteWithNetworkRequiredAsync(async () =>
        {
            await _veldeRenNavigationService.NavigateAsync("PaymentView", parameters, false);
        });
    }

    private void VerifyAmount()
    {
        if (!TryParseAmount(out double amount))
        {
            IsCorrectAmountInserted = false;
            return;
        }

        // A tolerance compare avoids floating-point noise. With a preset of 100, typing 100.5
        // differs by 0.5 and deselects the preset, while typing 100 keeps it.
        if (SelectedRechargeValue is not null && Math.Abs(amount - SelectedRechargeValue.Value) > 0.0001f)
        {
            SelectedRechargeValue = null;
        }

        // Both bounds are inclusive. With limits of 10 and 1000, the amounts 10 and 1000 pass and
        // 9.99 fails.
        if (amount < BillingAccount.Recharge.MinAmount || amount > BillingAccount.Recharge.MaxAmount)
        {
            // The localized message receives the minimum and maximum as format arguments, rendered
            // in the app's configured culture.
            ErrorText = string.Format(global::Components.MAUI.Settings.Settings.Culture,
                              LocalizationResourceManager.Instance["InputAmountThresholdExceededError"].ToString(),
                              BillingAccount.Recharge.MinAmount,
                              BillingAccount.Recharge.MaxAmount);

            IsCorrectAmountInserted = false;
            return;
        }

        ErrorText = string.Empty;
        IsCorrectAmountInserted = true;
    }

    private bool TryParseAmount(out double parsedAmount)
    {
        // Null input fails and reports 0.
        if (InputAmount is null)
        {
            parsedAmount = 0;
            return false;
        }

        // The decimal separator is chosen from the text itself: a dot anywhere means ".",
        // otherwise ",". For example, "12.5" is parsed with "." as the separator.
        return double.TryParse(InputAmount, NumberStyles.Any, new NumberFormatInfo 
        { 
            NumberDecimalSeparator = InputAmount.Contains('.', global::Components.MAUI.Settings.Settings.StringComparisonType)
                                     ? "." : "," 
        }, out parsedAmount);
    }
}
