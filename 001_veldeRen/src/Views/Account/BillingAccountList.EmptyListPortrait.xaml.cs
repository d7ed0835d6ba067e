/*
 * Builds, in code, the view shown when there are no billing accounts: a vertical stack of a
 * theme-dependent image and two centered, accessible labels. Their spacing and styles come from
 * application-wide resources, and their text comes from bindings that a helper produces through
 * the translate markup extension.
 */
using Components.MAUI.Extensions;
using veldeRen.Classes.Base;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls.Xaml.Internals;

namespace veldeRen.Views.Account;

public partial class BillingAccountList : VeldeRenPage
{
		#region Page Data

		private object CreateEmptyListPortraitView()
		{
			VerticalStackLayout parentStackLayout = new();

			Image noBillingAccountsListImage = new();
			// The image source switches between the light and dark image names as the app theme
			// changes.
			noBillingAccountsListImage.SetAppTheme<ImageSource>(Image.SourceProperty, "no_notifications_light", "no_notifications_dark");
			// The cast assumes Application.Current is set and the resource is a Thickness; a wrong
			// type throws while the view is built.
			noBillingAccountsListImage.Margin = (Thickness)Microsoft.Maui.Controls.Application.Current!.Resources["HugeTopMargin"];
			parentStackLayout.Children.Add(noBillingAccountsListImage);

			Label noBillingAccountsLabel = new();
			// Text is bound rather than assigned, so it takes whatever value the translate binding
			// provides.
			noBillingAccountsLabel.SetBinding(Label.TextProperty, GetTranslateBinding("NoBillingAccountsAvailable"));
			noBillingAccountsLabel.HorizontalTextAlignment = TextAlignment.Center;
			noBillingAccountsLabel.HorizontalOptions = LayoutOptions.Center;
			noBillingAccountsLabel.Style = (Style)Microsoft.Maui.Controls.Application.Current!.Resources["LargeBoldText"];
			noBillingAccountsLabel.Margin = (Thickness)Microsoft.Maui.Controls.Application.Current!.Resources["BigTopMargin"];
			noBillingAccountsLabel.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
			parentStackLayout.Children.Add(noBillingAccountsLabel);

			Label noBillingAccountsSubtext = new();
			noBillingAccountsSubtext.SetBinding(Label.TextProperty, GetTranslateBinding("NoBillingAccountsAvailableSubtext"));
			noBillingAccountsSubtext.HorizontalTextAlignment = TextAlignment.Center;
			noBillingAccountsSubtext.HorizontalOptions = LayoutOptions.Center;
			noBillingAccountsSubtext.Style = (Style)Microsoft.Maui.Controls.Application.Current!.Resources["DefaultAppText"];
			noBillingAccountsSubtext.Margin = (Thickness)Microsoft.Maui.Controls.Application.Current!.Resources["BigTopMargin"];
			noBillingAccountsSubtext.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
			parentStackLayout.Children.Add(noBillingAccountsSubtext);

			return parentStackLayout;
		}

		/// <summary>
		/// Runs the markup extension by hand, as XAML would, with a fresh service provider and no
		/// target information.
		/// </summary>
		private static BindingBase GetTranslateBinding(string key)
		{
			IMarkupExtension<BindingBase> translateExtension = new TranslateExtension { Key = key };
			return translateExtension.ProvideValue(new XamlServiceProvider());
		}

		#endregion
}
