/*
 * Turns a registered business number into a notification through the injected creator, then raises
 * BusinessNumberRegisteredEvent with the same number. Subscribers therefore run after the
 * notification was created, and with no subscribers only the notification is made.
 */
using veldeRen.Application.Contracts.Helpers;

namespace veldeRen.Infrastructure.EventHandlers;

public class BusinessNumberRegisteredEventHandler : IBusinessNumberRegisteredEventHandler
{
    private readonly IBusinessNumberRegisteredNotificationCreator _businessNumberRegisteredNotificationCreator;

    public BusinessNumberRegisteredEventHandler(IBusinessNumberRegisteredNotificationCreator businessNumberRegisteredNotificationCreator)
    {
        _businessNumberRegisteredNotificationCreator = businessNumberRegisteredNotificationCreator;
    }

    public event EventHandler<string> BusinessNumberRegisteredEvent;

    public void Invoke(string businessNumber)
    {
        _businessNumberRegisteredNotificationCreator.Create(businessNumber);

        BusinessNumberRegisteredEvent?.Invoke(this, businessNumber);
    }
}
