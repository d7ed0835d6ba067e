/*
 * Builds a localized notification text for a registered business number and records it in
 * notification history. It does this by sending an AddNotificationHistoryCommand through MediatR
 * with the Custom notification type.
 */
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Features.NotificationHistory.Commands.Add;
using veldeRen.Resources.Localization;
using MediatR;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Helpers;

[ExcludeFromCodeCoverage]
public class BusinessNumberRegisteredNotificationCreator : IBusinessNumberRegisteredNotificationCreator
{
    private readonly IMediator mediator;
    private readonly INotificationsHelper notificationsHelper;


    public BusinessNumberRegisteredNotificationCreator(IMediator mediator, INotificationsHelper notificationsHelper)
    {
        this.mediator = mediator;
        this.notificationsHelper = notificationsHelper;
    }

    public async void Create(string businessNumber)
    {
        // The header key, the amount key and the business number are combined by the notifications
        // helper using the app's resource manager.
        string notificationAmountText = notificationsHelper.CreateLocalizedNotification(
            Localization.ResourceManager,
            "NotificationsDeviceIdReceivedHeader",
            "NotificationsDeviceIdReceivedAmount",
            businessNumber);

        // Only the last argument carries the localized text; the two other string arguments are
        // left empty.
        await mediator.Send(new AddNotificationHistoryCommand(Domain.Enums.NotificationType.Custom, string.Empty, string.Empty, notificationAmountText));
    }
}
