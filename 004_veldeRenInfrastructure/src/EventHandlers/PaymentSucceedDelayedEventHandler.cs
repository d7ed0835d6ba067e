/*
 * Delays handling of a payment success. Each success starts a 60-second countdown, or resets it if
 * one is running, and polling reports true, finishing the timer, after it has run out.
 */
using veldeRen.Application.Contracts.Helpers;

namespace veldeRen.Infrastructure.EventHandlers;

public class PaymentSucceedDelayedEventHandler : IPaymentSucceedDelayedEventHandler
{
    private const int DefaultCountdownSeconds = 60;

    private readonly ICountdownTimer _countdownTimer;

    public PaymentSucceedDelayedEventHandler(ICountdownTimer countdownTimer)
    {
        _countdownTimer = countdownTimer;
    }

    public void InvokePaymentSucceed()
    {
        if (!_countdownTimer.IsRunning)
        {
            _countdownTimer.Start(DefaultCountdownSeconds);
        }
        else
        {
            _countdownTimer.Reset();
        }
    }

    public bool ShouldHandlePaymentSucceed()
    {
        // True only while the timer is running with no seconds left. Example: polled at 30 seconds
        // left it returns false, and polled at 0 it returns true.
        if (!(_countdownTimer is { IsRunning: true, SecondsLeft: <= 0 }))
        {
            return false;
        }

        _countdownTimer.Finish();

        return true;
    }
}
