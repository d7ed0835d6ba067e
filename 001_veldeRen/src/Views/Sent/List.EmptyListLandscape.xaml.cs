/*
 * Builds the landscape placeholder for an empty sent-applications list: an image column beside a
 * stack of two translated labels and a button bound to the view model's assign command. The grid's
 * visibility comes from a multi-binding over the list's null-or-empty state and the inverted
 * refreshing flag. Two helpers look up styles and margins by key and turn translation keys into
 * bindings.
 */
using CommunityToolkit.Maui.Behaviors;
using Components.MAUI;
using Components.MAUI.Extensions;
using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.Model.Sent;
using veldeRen.ViewModels.Sent;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Layouts;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace veldeRen.Views.Sent;

public partial class List : VeldeRenPage
{
	private Grid CreateEmptySentListView()
	{
		// The Auto column takes the image's width, and the Star column gives the remaining width
		// to the text stack.
		var emptyGrid = new Grid
		{
			ColumnDefinitions =
			{
				new ColumnDefinition(GridLength.Auto),
				new ColumnDefinition(GridLength.Star)
			},
			Margin = GetResource<Thickness>("LargerTopMargin")
		};

		var isEmptyBinding = new MultiBinding
		{
			Converter = GetResource<IMultiValueConverter>("AllTrueMultiConverter")
		};
		isEmptyBinding.Bindings.Add(new Binding(nameof(ListVM.SentListItems), converter: GetResource<IValueConverter>("ListNullOrEmptyConverter")));
		isEmptyBinding.Bindings.Add(new Binding(nameof(ListVM.IsListRefreshing), converter: GetResource<IValueConverter>("InvertedBoolConverter")));
		emptyGrid.SetBinding(VisualElement.IsVisibleProperty, isEmptyBinding);

		var image = new Image();
		image.SetAppTheme<ImageSource>(Image.SourceProperty, "vehicle_and_billing_account_light", "vehicle_and_billing_account_dark");
		image.Style = GetResource<Style>("LandscapePopupImageStyle");
		emptyGrid.Children.Add(image);

		var textStack = new VerticalStackLayout();
		// Column 1 puts the text beside the image, which stays in the default column 0.
		Grid.SetColumn(textStack, 1);

		var noApplicationsLabel = new Label();
		noApplicationsLabel.SetBinding(Label.TextProperty, Translate("NoSentApplications"));
		noApplicationsLabel.Style = GetResource<Style>("LargeBoldText");
		noApplicationsLabel.HorizontalOptions = LayoutOptions.Start;
		textStack.Children.Add(noApplicationsLabel);

		var hintLabel = new Label();
		hintLabel.SetBinding(Label.TextProperty, Translate("IfYouWantToStartSentRideAssignIdInPuesc"));
		hintLabel.Style = GetResource<Style>("DefaultAppSmallText");
		hintLabel.HorizontalOptions = LayoutOptions.Start;
		hintLabel.Margin = GetResource<Thickness>("StandardTopMargin");
		hintLabel.HorizontalTextAlignment = TextAlignment.Start;
		textStack.Children.Add(hintLabel);

		var assignButton = new TransparentButton();
		assignButton.SetBinding(Button.TextProperty, Translate("AssociateIdentifierWithTransport"));
		assignButton.SetValue(View.MarginProperty, GetResource<Thickness>("StandardTopMargin"));
		assignButton.SetBinding(Button.CommandProperty, nameof(ListVM.AssignIdWithSentCommand));
		assignButton.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
		textStack.Children.Add(assignButton);

		emptyGrid.Children.Add(textStack);
		return emptyGrid;
	}

	private static BindingBase Translate(string key)
	{
		var extension = new TranslateExtension { Key = key };
		// The markup extension is called directly in code with no service provider, and the
		// binding it returns is used for the label and button text.
		return ((IMarkupExtension<BindingBase>)extension).ProvideValue(null);
	}

	private T GetResource<T>(string key)
	{
		// Page resources are checked before application resources. If Application.Current is null,
		// the comparison is false, so no exception is thrown.
		if (Resources.TryGetValue(key, out var value) || Microsoft.Maui.Controls.Application.Current?.Resources.TryGetValue(key, out value) == true)
			return (T)value;
		// A missing key returns default, such as a null Style or a zero Thickness.
		return default;
	}
}
