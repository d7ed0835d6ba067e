/*
 * Builds one billing-account card for the landscape layout in code rather than XAML. The card is a
 * shadow frame whose command opens account details. Inside it, a three-column grid holds the name
 * and account ID, then the balance, then a charge button. Item-level bindings have no explicit
 * source, so they resolve against the card's own BindingContext, which must expose BillingAccount
 * and IsPriceVisible. Both commands are bound through AccountList's BindingContext instead.
 * Styles, fonts and margins come from GetResource, which looks in the page's resources first and
 * then the application's.
 */
using System.Collections.Generic;
using Components.MAUI;
using Components.MAUI.Extensions;
using veldeRen.Components;
using veldeRen.Components.Base;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace veldeRen.Views.Account;

#pragma warning disable CA1416 // This call site is reachable on all platforms. 'Microsoft.Maui.Controls.Label.LineBreakMode' is unsupported on: 'ios' 11.0 and later, 'maccatalyst' 11.0 and later
public partial class BillingAccountList : veldeRen.Classes.Base.VeldeRenPage
{
			private object CreateBillingAccountLandscapeItem()
			{
				// The list element is captured once so the two command bindings can name it as
				// their source and reach the page-level command properties on the list's
				// BindingContext.
				var accountList = AccountList;

				var frame = new AccessibleShadowFrameComponent();
				frame.SetBinding(AccessibleShadowFrameComponent.CommandProperty, new Binding("BindingContext.ShowBillingAccountDetailsCommand", source: accountList));
				frame.SetBinding(AccessibleShadowFrameComponent.CommandParameterProperty, new Binding("BillingAccount"));
				frame.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
				// The accessible description is produced by a converter from the whole
				// BillingAccount object, because the price component is hidden from the
				// accessibility tree.
				frame.SetBinding(SemanticProperties.DescriptionProperty, new Binding("BillingAccount", converter: (IValueConverter)GetResource("BillingAccountDescriptionConverter")) { FallbackValue = "" });
				frame.SetValue(View.MarginProperty, new Thickness(0, 12, 0, 0));

				// Three star columns share the width equally after padding; for example, a
				// 600-wide card with 16 on each side gives each column (600 - 32) / 3, about
				// 189.3.
				var layout = new Grid
				{
					ColumnDefinitions = new ColumnDefinitionCollection(new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Star)),
					Padding = new Thickness(16, 12),
				};

				// The name grid has two auto-height rows; the name label stays in row 0 by default
				// and the ID label is placed explicitly in row 1.
				var nameGrid = new Grid
				{
					RowDefinitions = new RowDefinitionCollection(new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto)),
					VerticalOptions = LayoutOptions.Center,
				};
				Grid.SetColumn(nameGrid, 0);

				var nameLabel = new Label();
				nameLabel.SetBinding(Label.TextProperty, new Binding("BillingAccount.AccountName") { FallbackValue = "" });
				nameLabel.Style = (Style)GetResource("DefaultBoldText");
				nameLabel.FontSize = (double)GetResource("SmallFontSize");
				// Tail truncation with MaxLines 1 keeps a long account name to a single line; this
				// use of LineBreakMode is what the surrounding CA1416 suppression covers.
				nameLabel.LineBreakMode = LineBreakMode.TailTruncation;
				nameLabel.MaxLines = 1;
				nameLabel.Margin = (Thickness)GetResource("TinyBottomMargin");
				nameLabel.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
				nameGrid.Children.Add(nameLabel);

				var accountIdLabel = new Label();
				accountIdLabel.SetBinding(Label.TextProperty, new Binding("BillingAccount.AccountId") { FallbackValue = "" });
				accountIdLabel.Style = (Style)GetResource("AccountIdTextStyle");
				accountIdLabel.Margin = (Thickness)GetResource("TinyBottomMargin");
				accountIdLabel.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
				Grid.SetRow(accountIdLabel, 1);
				nameGrid.Children.Add(accountIdLabel);

				layout.Children.Add(nameGrid);

				var price = new PriceComponent();
				// The price and the charge button share the IsPriceVisible binding, so they hide
				// together while their star columns keep their width.
				price.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsPriceVisible"));
				Grid.SetColumn(price, 1);
				price.SetBinding(PriceComponent.BalanceProperty, new Binding("BillingAccount.Balance") { FallbackValue = "" });
				price.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);
				layout.Children.Add(price);

				IMarkupExtension<BindingBase> chargeText = new TranslateExtension { Key = "Charge" };
				var rechargeButton = new TransparentButton();
				// The markup extension is called directly with a null service provider to get a
				// translation binding for the button text.
				rechargeButton.SetBinding(Button.TextProperty, chargeText.ProvideValue(null));
				rechargeButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsPriceVisible"));
				rechargeButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.RechargeCommand", source: accountList));
				rechargeButton.SetBinding(Button.CommandParameterProperty, new Binding("BillingAccount"));
				Grid.SetColumn(rechargeButton, 2);
				rechargeButton.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
				layout.Children.Add(rechargeButton);

				// The grid is assigned as the frame's component content rather than being added as
				// a child.
				frame.SetValue(ComponentBase.ComponentContentProperty, layout);
				return frame;
			}

			private object GetResource(string key)
			{
				// Resources are looked up like a static resource: the page first, then the
				// application. A missing key throws, so building the card fails rather than
				// getting a default style.
				if (Resources.TryGetValue(key, out var value))
				{
					return value;
				}

				var application = Microsoft.Maui.Controls.Application.Current;
				if (application != null && application.Resources.TryGetValue(key, out var applicationValue))
				{
					return applicationValue;
				}

				// The message uses the StaticResource wording, which matches how XAML reports a
				// missing key.
				throw new KeyNotFoundException($"StaticResource not found for key {key}");
			}
}
#pragma warning restore CA1416 // This call site is reachable on all platforms. 'Microsoft.Maui.Controls.Label.LineBreakMode' is unsupported on: 'ios' 11.0 and later, 'maccatalyst' 11.0 and later
