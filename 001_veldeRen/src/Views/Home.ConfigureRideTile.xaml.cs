using Components.MAUI;
using Components.MAUI.Accessibility.Base;
using Microsoft.Maui.Controls;

namespace veldeRen.Views;

public partial class Home
{
	/// <summary>
	/// The ride configuration tile of the portrait footer, in the primary blue.
	/// </summary>
	private TileButton CreateConfigureRideTile()
	{
		var tileButton = new TileButton();

		tileButton.SetBinding(TileButton.ButtonTextProperty, Translate("ConfigureRide"));

		// The icon names are fixed strings, one per theme.
		tileButton.SetAppTheme<ImageSource>(TileButton.IconImageSourceProperty, "ic_configure_light", "ic_configure_dark");

		// The light colours also serve a theme that is neither light nor dark.
		tileButton.SetAppTheme<object>(TileButton.BackgroundColorProperty,
			FindResource("LightThemePrimaryBlueColor"), FindResource("DarkThemePrimaryBlueColor"));
		tileButton.SetAppTheme<object>(TileButton.TextColorProperty,
			FindResource("LightThemeCardBackgroundColor"), FindResource("DarkThemeColor"));

		tileButton.SetValue(TileButton.ButtonLabelFontFamilyProperty, FindResource("DefaultSemiBoldFont"));
		// The resource may be a binding (kept as is) or a boxed number; any other type fails the
		// cast and throws InvalidCastException.
		var fontSize = FindResource("SmallFontSize");
		tileButton.SetValue(TileButton.ButtonFontSizeProperty, fontSize is BindingBase ? fontSize : (object)(double)fontSize);

		// The command path has no source set here, so it resolves against the tile's binding
		// context.
		tileButton.SetBinding(AccessibleElement.CommandProperty, new Binding("GoToRideConfigurationCommand"));
		return tileButton;
	}
}
