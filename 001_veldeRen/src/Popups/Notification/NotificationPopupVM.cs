using veldeRen.Application.Models.Notifications;
using veldeRen.Customs;
using veldeRen.Navigation.Interfaces;

namespace veldeRen.Popups.Notification;

/// <summary>
/// Backs the message popup; accepting closes it and hands the message to the accept delegate, once,
/// also when a newer message's popup takes its place.
/// </summary>
public class NotificationPopupVM : PopupBaseVM
{
    private readonly Func<Task> _acceptOnceAsync;

    public string Title { get; }

    public string Description { get; }

    public string Icon { get; }

    public bool IsIconVisible => !string.IsNullOrEmpty(Icon);

    public ApplicationCommand AcceptCommand { get; }

    public NotificationPopupVM(IETollPopupNavigationService popupNavigation, ApplicationMessageDto applicationMessage,
        Func<ApplicationMessageDto, Task> acceptMessageDelegate, string title, string description, string icon)
        : base(popupNavigation)
    {
        Title = title;
        Description = description;
        Icon = icon;

        bool accepted = false;
        _acceptOnceAsync = async () =>
        {
            if (accepted) return;
            accepted = true;
            await acceptMessageDelegate(applicationMessage);
        };

        AcceptCommand = new ApplicationCommand(async () =>
        {
            CloseCommand.Execute();
            await _acceptOnceAsync();
        });
    }

    public Task AcceptWhenClosedAsync() => _acceptOnceAsync();
}
