/*
 * Builds a GenericPopup whose binding context is a GenericPopupVM holding the injected popup
 * navigation service with the caller's texts and callbacks; optional arguments left out stay null
 * in the view model.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Interfaces;

namespace veldeRen.Popups.Common;

[ExcludeFromCodeCoverage]
public class GenericPopupCreator(IETollPopupNavigationService popupNavigation) : IGenericPopupCreator
{
    public GenericPopup Create(
        Func<Task> acceptAction, string acceptText, string cancelText,
        string title, string description,
        string? icon = null, string? additionalActionText = null, Func<Task>? additionalAction = null,
        Func<Task>? cancelAction = null, string? darkThemeIcon = null, IList<string>? descriptionNumericListItems = null)
    {
        // Each call makes a new popup and view model, but all of them share the one navigation
        // service given to this creator.
        return new GenericPopup
        {
            BindingContext = new GenericPopupVM(popupNavigation, acceptAction, acceptText, cancelText,
                title, description, icon, additionalActionText, additionalAction, cancelAction,
                darkThemeIcon, descriptionNumericListItems)
        };
    }
}
