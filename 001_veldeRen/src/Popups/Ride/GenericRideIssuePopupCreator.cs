/*
 * Builds a GenericRideIssuePopup whose binding context is a new GenericRideIssuePopupVM, given the
 * injected popup navigation service and the caller's parameters. The four string constants are the
 * keys that the view model looks up in those parameters.
 */
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Interfaces;
using Prism.Navigation;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Popups.Ride;


[ExcludeFromCodeCoverage]
public class GenericRideIssuePopupCreator : IParameterizablePopupCreator<GenericRideIssuePopup>
{
    public const string IconParameter = "Icon";
    public const string DarkThemeIconParameter = "DarkThemeIcon";
    public const string TitleParameter = "Title";
    public const string DescriptionParameter = "Description";

    IETollPopupNavigationService _popupNavigation;
    public GenericRideIssuePopupCreator(IETollPopupNavigationService popupNavigation)
    {
        _popupNavigation = popupNavigation;
    }

    /// <summary>
    /// Each call makes a fresh popup and view model, and parameters may be null because the view
    /// model checks for it.
    /// </summary>
    public GenericRideIssuePopup Create(NavigationParameters parameters)
    {
        return new GenericRideIssuePopup
        {
            BindingContext = new GenericRideIssuePopupVM(_popupNavigation, parameters)
        };
    }
}
