/*
 * Builds the home screen's two-by-two grid of tile buttons. Each tile gets its style, label
 * margin, font size, minimum height and theme colors from resources, light and dark icons by app
 * theme, a translated label, and a command bound by path to the page's binding context. Resources
 * are looked up first in the page's own dictionary, then in the application's. The location tile
 * reuses a generic navigate command and passes a navigation id as its parameter.
 */
using Components.MAUI;
using Components.MAUI.Accessibility.Base;
using Components.MAUI.Extensions;
using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.ViewModels;
using veldeRen.ViewModels.Sent;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Prism.Navigation;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using ApplicationCommand = veldeRen.Customs.ApplicationCommand;
using Shadow = Microsoft.Maui.Controls.Shadow;
using Grid = Microsoft.Maui.Controls.Grid;

namespace veldeRen.Views;

[SuppressMessage(category: "Major Code Smell",
    checkId: "S1144:Unused private types or members should be removed",
    Justification = "It is being used in XAML.")]
public partial class Home : VeldeRenPanelPage
{
    private Grid CreateHomeTiles()
    {
        // Two star columns and two star rows split the space equally, so all four tiles get the
        // same size.
        var grid = new Grid
        {
            ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Star) },
            RowDefinitions = { new RowDefinition(GridLength.Star), new RowDefinition(GridLength.Star) },
            VerticalOptions = LayoutOptions.Fill,
            Margin = new Thickness(0, 1, 0, 0),
            RowSpacing = 12,
            ColumnSpacing = 12,
            Padding = new Thickness(0, 10)
        };

        // Grid.Add takes column before row, so (1, 0) below is the top-right cell.
        grid.Add(CreateHomeTile("ic_my_rides", "ic_my_rides_dark", "MyRides",
            nameof(HomeVM.GoToRideHistoryListCommand)), 0, 0);

        grid.Add(CreateHomeTile("ic_file_map", "ic_file_map_dark", "ZslObuMonitoring",
            nameof(HomeVM.GoToZslObuMonitoringCommand)), 1, 0);

        var localizationTile = CreateHomeTile("ic_share_location", "ic_share_location_dark", "GpsLocalizationsSent406",
            nameof(HomeVM.NavigateToCommand));
        // Path "." with an explicit source makes the parameter the NavigationId value itself, not
        // a property of the binding context.
        localizationTile.SetBinding(AccessibleElement.CommandParameterProperty,
            new Binding(".", source: LocalizationVM.NavigationId));
        grid.Add(localizationTile, 0, 1);

        grid.Add(CreateHomeTile("ikk_light", "ikk_dark", "GoToIKK",
            nameof(HomeVM.GoToIKKCommand)), 1, 1);

        return grid;
    }

    private TileButton CreateHomeTile(string lightIcon, string darkIcon, string textKey, string commandPath)
    {
        var tile = new TileButton();
        // Values set locally after this override any setter for the same property in the style.
        tile.SetValue(VisualElement.StyleProperty, GetStaticResource("HomeTileButton"));
        tile.SetValue(TileButton.LabelMarginProperty, (Thickness)GetStaticResource("TileButtonsLabelMargin"));
        tile.SetValue(TileButton.ButtonFontSizeProperty, (double)GetStaticResource("SuperSmallFontSize"));
        tile.SetAppTheme<ImageSource>(TileButton.IconImageSourceProperty, lightIcon, darkIcon);
        tile.SetBinding(TileButton.ButtonTextProperty, Translate(textKey));
        // nameof keeps the path in step with the HomeVM command names; it resolves against the
        // binding context the tile inherits.
        tile.SetBinding(AccessibleElement.CommandProperty, new Binding(commandPath));
        tile.SetValue(VisualElement.MinimumHeightRequestProperty, (double)GetStaticResource("TileButtonsMaximumHeightRequest"));
        tile.SetAppTheme(TileButton.BackgroundColorProperty,
            GetStaticResource("LightThemeCardBackgroundColor"),
            GetStaticResource("DarkThemePopupBackgroundColor"));
        return tile;
    }

    /// <summary>
    /// A key missing from both dictionaries throws from the application indexer, and a resource of
    /// the wrong type makes the callers' casts throw.
    /// </summary>
    private object GetStaticResource(string key) =>
        Resources.TryGetValue(key, out var value) ? value : Microsoft.Maui.Controls.Application.Current!.Resources[key];
}
