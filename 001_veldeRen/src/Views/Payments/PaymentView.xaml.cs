/*
 * Watches the payment web view's navigation and restarts the view model's timer on each step. When
 * a URL matches the configured return URL schema, it stops the timer, cancels that navigation and
 * passes the data extracted from the URL to the view model to finish the payment.
 */
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Domain.Models.Payments;
using veldeRen.Domain.Models.Payments.Url;
using veldeRen.ViewModels.Payments;

namespace veldeRen.Views.Payments;

public partial class PaymentView
{
    /// <summary>
    /// Set once the return URL is seen, so later navigations no longer reset the stopped timer.
    /// </summary>
    private bool _isFinished;

    private readonly IPaymentsUrlService _paymentsUrlService;
    private readonly IAppSettingsService _appSettingsService;

    public PaymentView(IPaymentsUrlService paymentsUrlService, IAppSettingsService appSettingsService)
    {
        _paymentsUrlService = paymentsUrlService;
        _appSettingsService = appSettingsService;
        InitializeComponent();
    }

    private async void WebView_OnNavigating(object sender, WebNavigatingEventArgs e)
    {
        if (BindingContext is not PaymentVM vm)
            return;

        if (!_isFinished)
            vm.ResetTimer();

        var returnStatusUrl = _appSettingsService.GetConfigValue("PAYMENT_RETURN_URL");

        IsMatchingSchemaResult isMatchingSchemaResult = _paymentsUrlService.IsMatchingSchema(e.Url, returnStatusUrl!);
        if (!isMatchingSchemaResult.IsMatching)
            return;

        vm.StopTimer();
        _isFinished = true;

        // Cancelling keeps the web view from loading the return URL itself.
        e.Cancel = true;

        await vm.FinishPaymentAsync(FinishPaymentParameters.FromDictionary(isMatchingSchemaResult.Data!));
    }
}
