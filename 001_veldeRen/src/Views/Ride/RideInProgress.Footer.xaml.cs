/*
 * Builds the ride page's footer in code: a system info component bound to the ride monitor service
 * and the show command, a translated bold heading, a large label bound to the ride timer's time
 * string, and a styled finish button. Most styles, margins, fonts and sizes come from
 * FindResource, which checks the page's own resources before the application's. Binding paths
 * resolve against the page's BindingContext.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace veldeRen.Views.Ride;

public partial class RideInProgress : veldeRen.Classes.Base.VeldeRenPanelPage
{
	/// <summary>
	/// Footer under the ride details: system state, the ride timer and the finish button.
	/// </summary>
		private View CreateFooter()
		{
			var footer = new VerticalStackLayout();
			footer.Margin = (Thickness)FindResource("LargerTopMargin");

			var systemInfo = new global::veldeRen.Components.SystemInfoComponent();
			systemInfo.SetBinding(global::veldeRen.Components.SystemInfoComponent.RideMonitorServiceProperty, "RideService.RideMonitorService");
			systemInfo.SetBinding(global::veldeRen.Components.SystemInfoComponent.ShowSystemInfoCommandProperty, "ShowSystemInfoCommand");
			footer.Children.Add(systemInfo);

			var headingLabel = new Label();
			headingLabel.Style = (Style)FindResource("DefaultTextColorLabel");
			headingLabel.Margin = (Thickness)FindResource("LargerTopMargin");
			headingLabel.FontFamily = (string)FindResource("BoldFont");
			headingLabel.FontSize = (double)FindResource("SmallFontSize");
			var translateExtension = new global::Components.MAUI.Extensions.TranslateExtension();
			translateExtension.Key = "RideInProgress";
			// ProvideValue is called directly with a new service provider, and the binding it
			// returns sets the heading text for the key RideInProgress.
			headingLabel.SetBinding(Label.TextProperty, ((IMarkupExtension<BindingBase>)translateExtension).ProvideValue(new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider()));
			headingLabel.HorizontalOptions = LayoutOptions.Center;
			footer.Children.Add(headingLabel);

			var rideTimerLabel = new Label();
			rideTimerLabel.Style = (Style)FindResource("DefaultTextColorLabel");
			rideTimerLabel.Margin = (Thickness)FindResource("LargerBottomMargin");
			// The nested path reaches through RideService and RideTimer, so the label shows
			// TimeString from whatever timer the service currently holds.
			rideTimerLabel.SetBinding(Label.TextProperty, "RideService.RideTimer.TimeString");
			rideTimerLabel.HorizontalOptions = LayoutOptions.Center;
			rideTimerLabel.FontFamily = (string)FindResource("BoldFont");
			rideTimerLabel.FontSize = (double)FindResource("BiggerFontSize");
			footer.Children.Add(rideTimerLabel);

			var finishButton = new Button();
			finishButton.Style = (Style)FindResource("FinishRideButtonStyle");
			finishButton.Padding = new Thickness(0d, 10d);
			finishButton.Margin = new Thickness(0d, 0d, 0d, 18d);
			footer.Children.Add(finishButton);

			return footer;
		}

		private object FindResource(string key)
		{
			// A page resource wins over an application resource with the same key.
			if (Resources.TryGetValue(key, out var value))
				return value;
			// When neither dictionary holds the key, value stays null; the callers' casts to
			// Thickness or double would then throw, while casts to string or Style yield null.
			global::Microsoft.Maui.Controls.Application.Current.Resources.TryGetValue(key, out value);
			return value;
		}
}
