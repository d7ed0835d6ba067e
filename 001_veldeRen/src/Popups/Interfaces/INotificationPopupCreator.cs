/*
 * Declares a factory that builds a NotificationPopup for one ApplicationMessageDto, given an
 * asynchronous delegate that takes ApplicationMessageDto values.
 */
using veldeRen.Application.Models.Notifications;
using veldeRen.Popups.Notification;
using System;
using System.Threading.Tasks;

namespace veldeRen.Popups.Interfaces
{
	public interface INotificationPopupCreator
	{
		NotificationPopup Create(ApplicationMessageDto applicationMessage, Func<ApplicationMessageDto, Task> acceptMessageDelegate);
	}
}
