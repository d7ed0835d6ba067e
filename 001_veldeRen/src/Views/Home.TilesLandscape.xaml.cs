/*
 * Builds the row of five tiles for the landscape home page and returns it as a Grid.
 * CreateLandscapeTiles calls CreateLandscapeTile once per column and then sets each tile's
 * background. CreateLandscapeTile gives every tile a style, an icon that follows the app theme, a
 * translated label and a command bound by name. Colours and styles are looked up in the page's
 * resources first and then in the application's.
 */
using CommunityToolkit.Maui.Views;
using Components.MAUI;
using Components.MAUI.Accessibility.Base;
using Components.MAUI.Extensions;
using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.Extensions;
using veldeRen.ViewModels;
using veldeRen.ViewModels.Sent;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls.Xaml.Internals;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace veldeRen.Views
{
    /// <summary>
    /// Represents the home interface for the veldeRen application.
    /// </summary>
    public partial class Home : VeldeRenPanelPage
    {
        /// <summary>
        /// Builds the row of tiles shown on the home page in landscape orientation.
        /// </summary>
        private Grid CreateLandscapeTiles()
        {
            // The star weights add up to 100. After the four 12-unit column gaps are taken out,
            // each of the first four columns gets 18% of the remaining width and the last column
            // gets 28%.
            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition(new GridLength(18, GridUnitType.Star)),
                    new ColumnDefinition(new GridLength(18, GridUnitType.Star)),
                    new ColumnDefinition(new GridLength(18, GridUnitType.Star)),
                    new ColumnDefinition(new GridLength(18, GridUnitType.Star)),
                    new ColumnDefinition(new GridLength(28, GridUnitType.Star))
                },
                ColumnSpacing = 12,
                Padding = new Thickness(0, 16, 0, 16)
            };

            // Each tile's column argument matches its position in ColumnDefinitions. If tiles are
            // reordered or added, the indices must stay between 0 and 4 and must not repeat, or
            // tiles will overlap.
            var rideHistoryTile = CreateLandscapeTile(0, "ic_my_rides", "ic_my_rides_dark", "MyRides", nameof(HomeVM.GoToRideHistoryListCommand));
            SetCardBackground(rideHistoryTile);
            grid.Children.Add(rideHistoryTile);

            var obuMonitoringTile = CreateLandscapeTile(1, "ic_file_map", "ic_file_map_dark", "ZslObuMonitoring", nameof(HomeVM.GoToZslObuMonitoringCommand));
            SetCardBackground(obuMonitoringTile);
            grid.Children.Add(obuMonitoringTile);

            var localizationTile = CreateLandscapeTile(2, "ic_share_location", "ic_share_location_dark", "GpsLocalizationsSent406", nameof(HomeVM.NavigateToCommand));
            // This tile uses the general NavigateTo command. The self-path binding with
            // NavigationId as its source passes the NavigationId value itself as the command
            // parameter.
            localizationTile.SetBinding(AccessibleElement.CommandParameterProperty, new Binding(Binding.SelfPath, source: LocalizationVM.NavigationId));
            SetCardBackground(localizationTile);
            grid.Children.Add(localizationTile);

            var ikkTile = CreateLandscapeTile(3, "ikk_light", "ikk_dark", "GoToIKK", nameof(HomeVM.GoToIKKCommand));
            SetCardBackground(ikkTile);
            grid.Children.Add(ikkTile);

            // The configure-ride tile sits in the widest column. Instead of the card background it
            // gets a primary blue background and its own text colour.
            var configureRideTile = CreateLandscapeTile(4, "ic_configure_light", "ic_configure_dark", "ConfigureRide", nameof(HomeVM.GoToRideConfigurationCommand));
            configureRideTile.SetAppTheme<object>(TileButton.BackgroundColorProperty, GetPageResource("LightThemePrimaryBlueColor"), GetPageResource("DarkThemePrimaryBlueColor"));
            configureRideTile.SetAppTheme<object>(TileButton.TextColorProperty, GetPageResource("LightThemeCardBackgroundColor"), GetPageResource("DarkThemeColor"));
            grid.Children.Add(configureRideTile);

            return grid;
        }

        /// <summary>
        /// Creates a styled landscape tile with a theme-aware icon, a translated label and a command from the view model.
        /// </summary>
        private TileButton CreateLandscapeTile(int column, string lightIcon, string darkIcon, string textKey, string commandPath)
        {
            var tile = new TileButton
            {
                Style = (Style)GetPageResource("HomeLandscapeTileButton")
            };
            // Grid.SetColumn sets an attached property. Without it the tile would fall into column
            // 0.
            Grid.SetColumn(tile, column);
            tile.SetAppTheme<object>(TileButton.IconImageSourceProperty, lightIcon, darkIcon);
            tile.SetBinding(TileButton.ButtonTextProperty, Translate(tile, TileButton.ButtonTextProperty, textKey));
            // The command path is resolved against the tile's BindingContext, which it inherits
            // from the page once it is in the visual tree. Passing the path through nameof keeps
            // it in step with the HomeVM property names.
            tile.SetBinding(AccessibleElement.CommandProperty, commandPath);
            return tile;
        }

        /// <summary>
        /// Applies the card background colours used by the regular tiles.
        /// </summary>
        private void SetCardBackground(TileButton tile) =>
            tile.SetAppTheme<object>(TileButton.BackgroundColorProperty, GetPageResource("LightThemeCardBackgroundColor"), GetPageResource("DarkThemePopupBackgroundColor"));

        /// <summary>
        /// Looks a resource up in the page first and then in the application.
        /// </summary>
        private object GetPageResource(string key) =>
            Resources.TryGetValue(key, out var value) ? value : Microsoft.Maui.Controls.Application.Current?.Resources[key];

        /// <summary>
        /// Creates the translation binding for the given key.
        /// </summary>
        private static BindingBase Translate(BindableObject target, BindableProperty property, string key)
        {
            // Supplies the IProvideValueTarget that the XAML parser would normally give to
            // TranslateExtension. This lets the extension build its binding for the given object
            // and property as if it were used in markup.
            var serviceProvider = new XamlServiceProvider();
            serviceProvider.Add(typeof(IProvideValueTarget), new ValueTargetProvider(target, property));
            return ((IMarkupExtension<BindingBase>)new TranslateExtension { Key = key }).ProvideValue(serviceProvider);
        }
    }
}
