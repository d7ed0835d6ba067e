/*
 * Contract for starting a delayed payment-success countdown and polling for its expiry.
 */
namespace veldeRen.Infrastructure.EventHandlers;

public interface IPaymentSucceedDelayedEventHandler
{
    void InvokePaymentSucceed();

    bool ShouldHandlePaymentSucceed();
}
