/*
 * Holds the icon, dark-theme icon, title and description shown by a generic ride issue popup, and
 * each setter raises change notification through SetProperty. The constructor copies only the keys
 * present in the navigation parameters. Any key that is absent leaves its property null.
 */
using veldeRen.Navigation.Interfaces;
using Prism.Navigation;

namespace veldeRen.Popups.Ride;

public class GenericRideIssuePopupVM : PopupBaseVM
{
    private string _icon;
    public string Icon
    {
        get => _icon;
        set => SetProperty(ref _icon, value);
    }

    private string _darkThemeIcon;
    public string DarkThemeIcon
    {
        get => _darkThemeIcon;
        set => SetProperty(ref _darkThemeIcon, value);
    }

    private string _title;
    public string Title
    {
        get => _title;
        set => SetProperty(ref _title, value);
    }

    private string _description;
    public string Description
    {
        get => _description;
        set => SetProperty(ref _description, value);
    }

    public GenericRideIssuePopupVM(IETollPopupNavigationService popupNavigation, NavigationParameters parameters) : base(popupNavigation)
    {
        // A null parameters object skips every assignment, so all four properties stay null.
        if (parameters is not null)
        {
            if (parameters.ContainsKey(GenericRideIssuePopupCreator.IconParameter))
            {
                Icon = parameters.GetValue<string>(GenericRideIssuePopupCreator.IconParameter);
            }

            if (parameters.ContainsKey(GenericRideIssuePopupCreator.DarkThemeIconParameter))
            {
                DarkThemeIcon = parameters.GetValue<string>(GenericRideIssuePopupCreator.DarkThemeIconParameter);
            }

            if (parameters.ContainsKey(GenericRideIssuePopupCreator.TitleParameter))
            {
                Title = parameters.GetValue<string>(GenericRideIssuePopupCreator.TitleParameter);
                // Id takes the title text, so two popups opened with the same title share an Id.
                // Without a Title key, Id keeps whatever value the base constructor left.
                Id = Title;
            }

            if (parameters.ContainsKey(GenericRideIssuePopupCreator.DescriptionParameter))
            {
                Description = parameters.GetValue<string>(GenericRideIssuePopupCreator.DescriptionParameter);
            }
        }
    }
}
