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
			var verticalstacklayout = new VerticalStackLayout();
			verticalstacklayout.Margin = (Thickness)FindResource("LargerTopMargin");

			var systemInfo = new global::veldeRen.Components.SystemInfoComponent();
			systemInfo.SetBinding(global::veldeRen.Components.SystemInfoComponent.RideMonitorServiceProperty, "RideService.RideMonitorService");
			systemInfo.SetBinding(global::veldeRen.Components.SystemInfoComponent.ShowSystemInfoCommandProperty, "ShowSystemInfoCommand");
			verticalstacklayout.Children.Add(systemInfo);

			var label = new Label();
			label.Style = (Style)FindResource("DefaultTextColorLabel");
			label.Margin = (Thickness)FindResource("LargerTopMargin");
			label.FontFamily = (string)FindResource("BoldFont");
			label.FontSize = (double)FindResource("SmallFontSize");
			var translateExtension = new global::Components.MAUI.Extensions.TranslateExtension();
			translateExtension.Key = "RideInProgress";
			// The translated text comes in as a binding from the markup extension rather than a
			// fixed string, so the heading can change when the translation source does.
			label.SetBinding(Label.TextProperty, ((IMarkupExtension<BindingBase>)translateExtension).ProvideValue(new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider()));
			label.HorizontalOptions = LayoutOptions.Center;
			verticalstacklayout.Children.Add(label);

			var label_1 = new Label();
			label_1.Style = (Style)FindResource("DefaultTextColorLabel");
			label_1.Margin = (Thickness)FindResource("LargerBottomMargin");
			// The path runs through RideService to RideTimer, so the elapsed time stays blank
			// until both are set on the binding context.
			label_1.SetBinding(Label.TextProperty, "RideService.RideTimer.TimeString");
			label_1.HorizontalOptions = LayoutOptions.Center;
			label_1.FontFamily = (string)FindResource("BoldFont");
			label_1.FontSize = (double)FindResource("BiggerFontSize");
			verticalstacklayout.Children.Add(label_1);

			var button = new Button();
			button.Style = (Style)FindResource("FinishRideButtonStyle");
			// Padding of 10 applies to top and bottom only; the left and right are left at 0.
			button.Padding = new Thickness(0d, 10d);
			button.Margin = new Thickness(0d, 0d, 0d, 18d);
			verticalstacklayout.Children.Add(button);

			return verticalstacklayout;
		}

		/// <summary>
		/// Looks a key up in the page's own resources first, then in the application's, so a
		/// page-level entry with the same key wins. When neither has the key, null comes back and
		/// the cast at the call site throws instead of falling back to a default.
		/// </summary>
		private object FindResource(string key)
		{
			if (Resources.TryGetValue(key, out var value))
				return value;
			global::Microsoft.Maui.Controls.Application.Current.Resources.TryGetValue(key, out value);
			return value;
		}
}
