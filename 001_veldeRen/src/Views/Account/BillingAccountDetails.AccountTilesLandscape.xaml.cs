/*
 * Builds the landscape layout for one billing account in code: a header bound to the account name,
 * then a tile grid holding the prepaid balance, a recharge tile and a vehicles tile. The balance
 * panel and recharge tile bind their visibility to IsPrepaid. For postpaid accounts the vehicles
 * tile is moved into the freed first column by a data trigger. Styles, margins and colours come
 * from dynamic resources or from FindResource, which checks page resources before application
 * resources.
 */
using Components.MAUI;
using Components.MAUI.Accessibility.Base;
using Components.MAUI.Extensions;
using veldeRen.Components;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace veldeRen.Views.Account {

    public partial class BillingAccountDetails : global::veldeRen.Classes.Base.VeldeRenPanelPage {

            /// <summary>
            /// Returns the root VerticalStackLayout as object; every binding path is resolved
            /// against the binding context the returned view inherits, apart from the recharge
            /// command.
            /// </summary>
            private object CreateBillingAccountLandscapeView() {
                var content = new VerticalStackLayout();

                var header = new Header();
                header.SetBinding(Label.TextProperty, "BillingAccount.AccountName");
                header.SetDynamicResource(View.MarginProperty, "StandardTopMargin");
                content.Children.Add(header);

                // Two equal star columns, a fixed 16-unit gap, then a third star column. In
                // prepaid mode the balance, recharge and vehicles tiles fill columns 0, 1 and 3,
                // and column 2 only separates them.
                var tiles = new Grid {
                    ColumnDefinitions = {
                        new ColumnDefinition(GridLength.Star),
                        new ColumnDefinition(GridLength.Star),
                        new ColumnDefinition(new GridLength(16)),
                        new ColumnDefinition(GridLength.Star),
                    },
                };

                var balanceColumn = new VerticalStackLayout();
                Grid.SetColumn(balanceColumn, 0);

                var balancePanel = new StackLayout();
                // Hides the balance, its caption and its timestamp together when IsPrepaid is
                // false.
                balancePanel.SetBinding(VisualElement.IsVisibleProperty, "IsPrepaid");

                var price = new PriceComponent();
                // FallbackValue shows an empty balance when the path cannot be resolved, for
                // example before BillingAccount is set.
                price.SetBinding(PriceComponent.BalanceProperty, new Binding("BillingAccount.Balance") { FallbackValue = "" });
                price.SetDynamicResource(View.MarginProperty, "StandardTopMargin");
                AutomationProperties.SetIsInAccessibleTree(price, true);
                balancePanel.Children.Add(price);

                // Two auto-sized rows stack the caption above the timestamp; the grid is kept in
                // the accessibility tree as one element.
                var updateInfo = new Grid {
                    RowDefinitions = {
                        new RowDefinition(GridLength.Auto),
                        new RowDefinition(GridLength.Auto),
                    },
                };
                AutomationProperties.SetIsInAccessibleTree(updateInfo, true);

                var updateCaption = new Label();
                updateCaption.SetBinding(Label.TextProperty, Translate("LatestUpdate"));
                updateCaption.SetDynamicResource(VisualElement.StyleProperty, "DefaultAppTinyText");
                updateCaption.SetDynamicResource(View.MarginProperty, "StandardTopMargin");
                updateInfo.Children.Add(updateCaption);

                var updatedAt = new Label();
                Grid.SetRow(updatedAt, 1);
                // If the converter resource is missing, FindResource returns null and the binding
                // runs without a converter; a resource of another type would make the cast throw.
                updatedAt.SetBinding(Label.TextProperty, new Binding("BillingAccount.Balance.UpdateAtTimestamp", converter: (IValueConverter)FindResource("ReadableDateTimeOffsetFormatConverter")) { FallbackValue = "" });
                updatedAt.SetDynamicResource(VisualElement.StyleProperty, "DefaultAppSmallText");
                updatedAt.SetDynamicResource(View.MarginProperty, "TinyTopMargin");
                updateInfo.Children.Add(updatedAt);

                balancePanel.Children.Add(updateInfo);
                balanceColumn.Children.Add(balancePanel);
                tiles.Children.Add(balanceColumn);

                var rechargeButton = new TileButton();
                Grid.SetColumn(rechargeButton, 1);
                rechargeButton.SetAppTheme<ImageSource>(TileButton.IconImageSourceProperty, "wallet_icon", "wallet_icon_dark");
                rechargeButton.SetBinding(TileButton.ButtonTextProperty, Translate("Recharge"));
                rechargeButton.SetDynamicResource(TileButton.ButtonFontSizeProperty, "SuperSmallFontSize");
                // Thickness order is left, top, right, bottom, so the tile gets 24 units above and
                // 20 below its content.
                rechargeButton.SetValue(TileButton.TilePaddingProperty, new Thickness(0, 24, 0, 20));
                rechargeButton.SetDynamicResource(TileButton.BorderRadiusProperty, "VeldeRenRoundCornerRadius");
                rechargeButton.SetBinding(VisualElement.IsVisibleProperty, "IsPrepaid");
                // The command comes from the binding context of Account, not of the button, so the
                // recharge handler must exist there; the parameter is still the current
                // BillingAccount.
                rechargeButton.SetBinding(AccessibleElement.CommandProperty, new Binding("BindingContext.ShowRechargeScreenCommand", source: Account));
                rechargeButton.SetBinding(AccessibleElement.CommandParameterProperty, "BillingAccount");
                rechargeButton.SetAppTheme(TileButton.BackgroundColorProperty, FindResource("LightThemeCardBackgroundColor"), FindResource("DarkThemePopupBackgroundColor"));
                tiles.Children.Add(rechargeButton);

                var vehiclesButton = new TileButton();
                vehiclesButton.SetAppTheme<ImageSource>(TileButton.IconImageSourceProperty, "car_icon", "car_icon_dark");
                vehiclesButton.SetBinding(TileButton.ButtonTextProperty, Translate("Vehicles"));
                vehiclesButton.SetDynamicResource(TileButton.ButtonFontSizeProperty, "SuperSmallFontSize");
                vehiclesButton.SetValue(TileButton.TilePaddingProperty, new Thickness(0, 24, 0, 20));
                vehiclesButton.SetDynamicResource(TileButton.BorderRadiusProperty, "VeldeRenRoundCornerRadius");
                // Unlike recharge, this command path is resolved against the button's own
                // inherited binding context.
                vehiclesButton.SetBinding(AccessibleElement.CommandProperty, "ShowVehicleListCommand");
                vehiclesButton.SetBinding(AccessibleElement.CommandParameterProperty, "BillingAccount");
                vehiclesButton.SetAppTheme(TileButton.BackgroundColorProperty, FindResource("LightThemeCardBackgroundColor"), FindResource("DarkThemePopupBackgroundColor"));

                // When IsPrepaid is false, moves the vehicles tile into column 0 and adds a top
                // margin, since columns 0 and 1 are otherwise hidden there.
                var postpaidTrigger = new DataTrigger(typeof(TileButton)) {
                    Binding = new Binding("IsPrepaid"),
                    Value = "False",
                    Setters = {
                        new Setter { Property = Grid.ColumnProperty, Value = 0 },
                        new Setter { Property = View.MarginProperty, Value = FindResource("StandardTopMargin") },
                    },
                };
                var vehiclesStyle = new Style(typeof(TileButton)) {
                    Setters = {
                        new Setter { Property = Grid.ColumnProperty, Value = 3 },
                    },
                    Triggers = { postpaidTrigger },
                };
                // The column is set only through this style; a local Grid.Column value would take
                // precedence over style and trigger setters and stop the postpaid move.
                vehiclesButton.SetValue(VisualElement.StyleProperty, vehiclesStyle);
                tiles.Children.Add(vehiclesButton);

                content.Children.Add(tiles);
                return content;
            }

            /// <summary>
            /// Looks in the page's own Resources first, then in the current application's; returns
            /// null when neither has the key or no application exists.
            /// </summary>
            private object FindResource(string key) {
                if (Resources.TryGetValue(key, out var value))
                    return value;
                var application = global::Microsoft.Maui.Controls.Application.Current;
                return application != null && application.Resources.TryGetValue(key, out value) ? value : null;
            }
    }
}
