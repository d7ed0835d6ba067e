/*
 * Runs a payment end to end against the test backend: PaymentVM receives its start parameters, the
 * test marks the transaction paid through a test endpoint and follows the gateway's redirect by
 * hand, and the return address is matched against the expected return URL before the payment is
 * finished. The real notifications helper and the cancel and timeout popup creators are registered
 * so the run uses them. The test then checks the single navigation to PaymentResult and the top-up
 * message in the notification inbox. Finally the backend is stopped and the same payment is
 * finished again, which must report a lost connection.
 */
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Prism.Navigation;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Features.NotificationHistory.Queries.GetAllSorted;
using veldeRen.Application.Models;
using veldeRen.Application.Models.Payments;
using veldeRen.Domain.Enums.Payments;
using veldeRen.Domain.Models.Payments;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Interfaces;
using veldeRen.Popups.Payments;
using veldeRen.ViewModels.Payments;

namespace veldeRen.Tests.App;

[Collection(nameof(JobViewModels))]
public class PaymentTests
{
    [Fact]
    public async Task A_paid_transaction_closes_with_a_success_result_and_a_top_up_message()
    {
        using var app = await JobViewModels.StartAsync(configure: services =>
        {
            services.AddScoped<INotificationsHelper, veldeRen.Infrastructure.Helpers.NotificationsHelper>();
            services.AddScoped<IPopupCreator<PaymentCancelledPopup>, PaymentCancelledPopupCreator>();
            services.AddScoped<IPopupCreator<PaymentTimeoutPopup>, PaymentTimeoutPopupCreator>();
        });
        var returnUrl = app.Host.BackendUrl + "pages/payment-return";
        var payment = app.Create<PaymentVM>();
        payment.OnNavigatedTo(new NavigationParameters
        {
            { "StartPaymentParameters", new StartPaymentParameters { Amount = 100, BillingAccountId = 9001, ReturnUrl = returnUrl } },
            { "BillingAccountDto", new BillingAccountDto { AccountId = 9001, AccountName = "Konto przedpłacone" } },
        });
        // OnNavigatedTo starts the payment without awaiting it; Url is set only once the backend
        // has created the transaction.
        await JobViewModels.WaitUntilAsync(() => payment.Url != null);

        // The test's own call pays; the gateway then returns to the app's address, which the payment page hands over.
        using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        (await http.PostAsync(app.Host.BackendUrl + "_test/transactions/" + payment.Url.Split('/').Last() + "/paid", null)).EnsureSuccessStatusCode();
        // With automatic redirects off, the response keeps its Location header, which holds the
        // return address.
        var returned = (await http.GetAsync(payment.Url)).Headers.Location!.ToString();
        // Checks the returned address against the expected return URL and extracts its data for
        // FinishPaymentParameters.
        var data = app.Get<IPaymentsUrlService>().IsMatchingSchema(returned, returnUrl);
        Assert.True(data.IsMatching);
        await payment.FinishPaymentAsync(FinishPaymentParameters.FromDictionary(data.Data!));

        // The successful finish must have caused exactly one NavigateAsync call.
        var toResult = Assert.Single(app.CallsOf(nameof(IETollNavigationService.NavigateAsync)));
        Assert.Equal("PaymentResult", toResult.Arguments[0]);
        var result = (PaymentResultParameters)((INavigationParameters)toResult.Arguments[1])["PaymentResultParameters"];
        Assert.Equal(PaymentStatus.Success, result.PaymentStatus);
        var inbox = await app.Get<IMediator>().Send(new GetAllNotificationHistorySortedQuery());
        // The message names the account, its id 9001 in parentheses and the amount 100.
        Assert.Single(inbox, m => m.MessageJson.Contains("Account Konto przedpłacone (9001) was topped up with 100"));

        // Finished offline, Finish never reaches the server: the result is a lost connection, not an error.
        await app.Host.Backend.StopAsync();
        await payment.FinishPaymentAsync(FinishPaymentParameters.FromDictionary(data.Data!));
        // Index 1 is the second NavigateAsync call, the one made by the offline finish.
        var offline = (PaymentResultParameters)((INavigationParameters)app.CallsOf(nameof(IETollNavigationService.NavigateAsync))[1].Arguments[1])["PaymentResultParameters"];
        Assert.Equal(PaymentStatus.ConnectionLost, offline.PaymentStatus);
    }
}
