/*
 * Has no members of its own; it only passes the navigation service to PopupBaseVM.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Navigation.Interfaces;

namespace veldeRen.Popups.AvailableRideTypes;

[ExcludeFromCodeCoverage]
public class AvailableRideTypesPopupVM(IETollPopupNavigationService popupNavigation) : PopupBaseVM(popupNavigation);
