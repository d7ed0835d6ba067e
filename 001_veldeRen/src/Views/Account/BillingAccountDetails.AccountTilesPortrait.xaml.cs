/*
 * Builds, in code, the data template that shows one billing account in portrait: a header with the
 * account name, a prepaid-only block with the balance and its last update time, and a row of tiles
 * for recharging and for vehicles. Each item's binding context supplies BillingAccount, IsPrepaid
 * and ShowVehicleListCommand, while the recharge command comes from the binding context of the
 * element named "Account". Resources are looked up page first, then application, and XAML markup
 * extensions are turned into bindings through SetMarkupBinding. Both tiles share their styling
 * through SetTileAppearance and SetCardBackground.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Components.MAUI;
using Components.MAUI.Accessibility.Base;
using Components.MAUI.Extensions;
using veldeRen.Classes.Base;
using veldeRen.Components;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls.Xaml.Internals;

namespace veldeRen.Views.Account
{
    [ExcludeFromCodeCoverage]
    public partial class BillingAccountDetails : VeldeRenPanelPage
    {
        private DataTemplate CreateBillingAccountTemplate()
        {
            // The factory lambda runs once per templated item, so every item gets its own
            // controls, bindings, trigger and style instances.
            return new DataTemplate(() =>
            {
                var header = new Header
                {
                    Margin = GetResource<Thickness>("StandardTopMargin")
                };
                header.SetBinding(Label.TextProperty, new Binding("BillingAccount.AccountName"));

                var priceComponent = new PriceComponent
                {
                    Margin = GetResource<Thickness>("StandardTopMargin")
                };
                // The empty fallback is used when the Balance path cannot be resolved, so the
                // component receives an empty string instead of an unresolved value.
                priceComponent.SetBinding(PriceComponent.BalanceProperty, new Binding("BillingAccount.Balance") { FallbackValue = "" });
                priceComponent.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);

                var latestUpdateLabel = new Label
                {
                    Style = GetResource<Style>("DefaultAppTinyText"),
                    Margin = GetResource<Thickness>("StandardTopMargin")
                };
                // TranslateExtension is applied through SetMarkupBinding because it needs a target
                // object and property to produce its binding.
                SetMarkupBinding(latestUpdateLabel, Label.TextProperty, new TranslateExtension { Key = "LatestUpdate" });

                var updateTimeLabel = new Label
                {
                    Style = GetResource<Style>("DefaultAppSmallText"),
                    Margin = GetResource<Thickness>("TinyTopMargin")
                };
                // Placed in row 1 so it sits below latestUpdateLabel, which keeps the default row
                // 0.
                Grid.SetRow(updateTimeLabel, 1);
                updateTimeLabel.SetBinding(Label.TextProperty, new Binding("BillingAccount.Balance.UpdateAtTimestamp")
                {
                    Converter = GetResource<IValueConverter>("ReadableDateTimeOffsetFormatConverter"),
                    FallbackValue = ""
                });

                var updateGrid = new Grid
                {
                    RowDefinitions = { new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto) }
                };
                updateGrid.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
                updateGrid.Children.Add(latestUpdateLabel);
                updateGrid.Children.Add(updateTimeLabel);

                var prepaidLayout = new StackLayout();
                // The whole balance and update block is shown only for prepaid accounts.
                prepaidLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsPrepaid"));
                prepaidLayout.Children.Add(priceComponent);
                prepaidLayout.Children.Add(updateGrid);

                var detailsLayout = new VerticalStackLayout();
                detailsLayout.Children.Add(header);
                detailsLayout.Children.Add(prepaidLayout);

                var rechargeTile = new TileButton();
                SetMarkupBinding(rechargeTile, TileButton.IconImageSourceProperty, new AppThemeBindingExtension
                {
                    Light = "wallet_icon",
                    Dark = "wallet_icon_dark",
                    Default = "wallet_icon"
                });
                SetMarkupBinding(rechargeTile, TileButton.ButtonTextProperty, new TranslateExtension { Key = "Recharge" });
                SetTileAppearance(rechargeTile);
                rechargeTile.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsPrepaid"));
                // The command binds against the "Account" element's BindingContext rather than the
                // item's context; FindByName runs each time an item is created.
                rechargeTile.SetBinding(AccessibleElement.CommandProperty, new Binding("BindingContext.ShowRechargeScreenCommand", source: FindByName("Account")));
                // Both tiles pass the item's BillingAccount as the command parameter.
                rechargeTile.SetBinding(AccessibleElement.CommandParameterProperty, new Binding("BillingAccount"));
                SetCardBackground(rechargeTile);

                var vehiclesTile = new TileButton();
                SetMarkupBinding(vehiclesTile, TileButton.IconImageSourceProperty, new AppThemeBindingExtension
                {
                    Light = "car_icon",
                    Dark = "car_icon_dark",
                    Default = "car_icon"
                });
                SetMarkupBinding(vehiclesTile, TileButton.ButtonTextProperty, new TranslateExtension { Key = "Vehicles" });
                SetTileAppearance(vehiclesTile);
                vehiclesTile.SetBinding(AccessibleElement.CommandProperty, new Binding("ShowVehicleListCommand"));
                vehiclesTile.SetBinding(AccessibleElement.CommandParameterProperty, new Binding("BillingAccount"));
                SetCardBackground(vehiclesTile);

                // When IsPrepaid matches "True", the vehicles tile moves to column 2 and loses its
                // padding, leaving column 0 to the recharge tile. Otherwise the style setter keeps
                // it in column 0, where the recharge tile is hidden, so vehicles takes the left
                // slot alone.
                var prepaidTrigger = new DataTrigger(typeof(TileButton))
                {
                    Binding = new Binding("IsPrepaid"),
                    Value = "True"
                };
                prepaidTrigger.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Compatibility.Layout.PaddingProperty, Value = new Thickness(0) });
                prepaidTrigger.Setters.Add(new Setter { Property = Grid.ColumnProperty, Value = 2 });

                var vehiclesStyle = new Style(typeof(TileButton));
                vehiclesStyle.Triggers.Add(prepaidTrigger);
                vehiclesStyle.Setters.Add(new Setter { Property = Grid.ColumnProperty, Value = 0 });
                vehiclesTile.Style = vehiclesStyle;

                // Two equal star columns around a fixed 16-unit gap; for a width of 336, each tile
                // gets (336 − 16) / 2 = 160.
                var tilesGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition(GridLength.Star),
                        new ColumnDefinition(new GridLength(16)),
                        new ColumnDefinition(GridLength.Star)
                    },
                    Margin = GetResource<Thickness>("LargerTopMargin")
                };
                // Row 1 of rootGrid, below detailsLayout, which stays in row 0.
                Grid.SetRow(tilesGrid, 1);
                tilesGrid.Children.Add(rechargeTile);
                tilesGrid.Children.Add(vehiclesTile);

                var rootGrid = new Grid
                {
                    RowDefinitions = { new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto) }
                };
                rootGrid.Children.Add(detailsLayout);
                rootGrid.Children.Add(tilesGrid);
                return rootGrid;
            });
        }

        /// <summary>
        /// Gives both tiles the same font size, corner radius and padding, so a change here affects
        /// recharge and vehicles alike.
        /// </summary>
        private void SetTileAppearance(TileButton tile)
        {
            tile.SetValue(TileButton.ButtonFontSizeProperty, GetResource<double>("SuperSmallFontSize"));
            // 24 above and 20 below the content, with no side padding.
            tile.SetValue(TileButton.TilePaddingProperty, new Thickness(0, 24, 0, 20));
            tile.SetValue(TileButton.BorderRadiusProperty, GetResource<CornerRadius>("VeldeRenRoundCornerRadius"));
        }

        private void SetCardBackground(TileButton tile)
        {
            // The dark theme uses the popup background colour resource, while light and default
            // share the card colour.
            SetMarkupBinding(tile, TileButton.BackgroundColorProperty, new AppThemeBindingExtension
            {
                Light = GetResource<object>("LightThemeCardBackgroundColor"),
                Dark = GetResource<object>("DarkThemePopupBackgroundColor"),
                Default = GetResource<object>("LightThemeCardBackgroundColor")
            });
        }

        /// <summary>
        /// Wraps the target and property in a service provider so the extension can resolve its
        /// value target, then sets the binding it returns on that same property.
        /// </summary>
        private static void SetMarkupBinding(BindableObject target, BindableProperty property, IMarkupExtension<BindingBase> extension)
        {
            var serviceProvider = new XamlServiceProvider();
            serviceProvider.Add(typeof(IProvideValueTarget), new ValueTargetProvider(target, property));
            target.SetBinding(property, extension.ProvideValue(serviceProvider));
        }

        /// <summary>
        /// Page resources win over application resources; if Application.Current is null, the
        /// lookup falls through to the default. A missing key returns default(T), such as a zero
        /// Thickness for a margin or null for a Style.
        /// </summary>
        private T GetResource<T>(string key)
        {
            if (Resources.TryGetValue(key, out var value)
                || Microsoft.Maui.Controls.Application.Current?.Resources.TryGetValue(key, out value) == true)
            {
                // A key that exists but holds another type also yields default(T) rather than
                // throwing.
                return value is T typed ? typed : default;
            }

            return default;
        }
    }
}
