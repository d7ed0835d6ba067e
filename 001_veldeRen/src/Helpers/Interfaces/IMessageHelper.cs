/*
 * Contract that maps a NotificationHistoryDto to a Message model.
 */
using veldeRen.Application.Models;
using veldeRen.Model.Messages;

namespace veldeRen.Helpers.Interfaces
{
    public interface IMessageHelper
    {
        Message Create(NotificationHistoryDto notificationHistoryDto);
    }
}
