/*
 * Sets up a panel page with back navigation hidden, then gives its details switcher a landscape
 * template and sets the page footer.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Classes.Base;

namespace veldeRen.Views.Ride;

[ExcludeFromCodeCoverage]
public partial class RideInProgress : VeldeRenPanelPage
{
	public RideInProgress()
	{
		NavigationPage.SetHasBackButton(this, false); // Hides the back button
		NavigationPage.SetBackButtonTitle(this, string.Empty); // Optional, clears back button text

        InitializeComponent();
        // This must follow InitializeComponent, which creates RideDetailsSwitcher from the XAML.
        RideDetailsSwitcher.LandscapeTemplate = CreateRideDetailsTemplate();
        FooterContent = CreateFooter();
	}

}
