/*
 * Holds the state and commands behind a configurable popup: accept, cancel and an extra action,
 * display texts, icons and visibility flags. The constructor sets everything once, and the private
 * setters keep the values fixed after that. Each command first runs the inherited CloseCommand and
 * then awaits its own callback if one was given.
 */
using System.Collections.ObjectModel;
using veldeRen.Customs;
using veldeRen.Navigation.Interfaces;

namespace veldeRen.Popups.Common;

public class GenericPopupVM : PopupBaseVM
{
    #region Properties

    public ApplicationCommand AcceptCommand { get; }
    public ApplicationCommand CancelCommand { get; }
    public ApplicationCommand AdditionalCommand { get; }

    public string Icon { get; private set; }

    public string Title { get; private set; }

    public string Description { get; private set; }

    public string AcceptText { get; private set; }

    public string CancelText { get; private set; }

    public bool IsIconVisible { get; private set; }

    public bool IsCancelButtonVisible { get; private set; }

    public string? AdditionalActionText { get; private set; }

    public string? DarkThemeIcon { get; private set; }

    public bool IsCancelActionSet { get; private set; }

    public ObservableCollection<string> DescriptionNumericListItems { get; init; }

    #endregion

    #region Constructors

    public GenericPopupVM(
        IETollPopupNavigationService popupNavigation, Func<Task> acceptAction, string acceptText, string cancelText,
        string title,
        string description,
        string? icon = null, string? additionalActionText = null, Func<Task>? additionalAction = null,
        Func<Task>? cancelAction = null, string? darkThemeIcon = null, IList<string>? descriptionNumericListItems = null) : base(popupNavigation)
    {
        // Closing comes before the callback, so the popup is dismissed even if the callback
        // throws. CloseCommand.Execute is called without await, so the callback can start before
        // closing finishes.
        AcceptCommand = new ApplicationCommand(async () =>
        {
            CloseCommand.Execute();
            if (acceptAction != null)
            {
                await acceptAction();
            }
        });

        // With no cancelAction this command still closes the popup, so a bound button acts as a
        // plain dismiss.
        CancelCommand = new ApplicationCommand(async () =>
        {
            CloseCommand.Execute();
            if (cancelAction != null)
            {
                await cancelAction();
            }
        });

        // The same close-then-callback order applies; a null additionalAction makes this a dismiss
        // only.
        AdditionalCommand = new ApplicationCommand(async () =>
        {
            CloseCommand.Execute();
            if (additionalAction != null)
            {
                await additionalAction();
            }
        });

        AcceptText = acceptText;
        CancelText = cancelText;
        Title = title;
        Description = description;
        Icon = icon;
        AdditionalActionText = additionalActionText;
        DarkThemeIcon = darkThemeIcon;

        // Icon visibility depends only on icon, so passing just darkThemeIcon leaves IsIconVisible
        // false.
        if (!string.IsNullOrEmpty(icon))
        {
            IsIconVisible = true;
        }

        // A null or empty cancelText hides the cancel button even when cancelAction is set;
        // IsCancelActionSet tracks the callback separately.
        IsCancelButtonVisible = !string.IsNullOrEmpty(cancelText);

        if (cancelAction != null)
        {
            IsCancelActionSet = true;
        }

        // With no list passed, DescriptionNumericListItems stays null unless set by an
        // initializer. A passed list is copied, so later edits to the caller's list are not seen.
        if (descriptionNumericListItems != null)
        {
            DescriptionNumericListItems = new ObservableCollection<string>(descriptionNumericListItems);
        }
    }

    #endregion
}
