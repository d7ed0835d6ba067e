/*
 * Builds the home page in code: page flags, local styles and resources, a header, and top content
 * where an association prompt and the tile switcher toggle on whether any vehicles exist, plus a
 * sent-applications row. The tiles, bottom and footer are orientation switchers whose templates
 * call tile and vehicle factories.
 */
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Maui.Converters;
using Components.MAUI;
using Components.MAUI.Extensions;
using veldeRen.Classes.Base;
using veldeRen.Components;
using veldeRen.Extensions.Orientation;
using veldeRen.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;

namespace veldeRen.Views;

public partial class Home : VeldeRenPanelPage
{
    public Home()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Resources are added before styles that look them up, since FindResource only sees entries
    /// already registered.
    /// </summary>
    private void InitializeComponent()
    {
        SetValue(VeldeRenPanelPage.NavbarVisibleProperty, false);
        SetValue(VeldeRenPageBase.NoNetworkInfoVisibleProperty, true);

        var cardBackground = new SolidColorBrush();
        cardBackground.SetAppTheme(SolidColorBrush.ColorProperty, FindResource("LightThemeCardBackgroundColor"), FindResource("DarkThemeColor"));
        var loadedTrigger = new DataTrigger(typeof(Microsoft.Maui.Controls.ContentPage))
        {
            Binding = new Binding("LoaderVisible", converter: new InvertedBoolConverter(), source: this),
            Value = "False"
        };
        loadedTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundProperty, Value = cardBackground });
        Triggers.Add(loadedTrigger);

        Resources.Add("TileButtonsLabelMargin", new Thickness(0, -12, 0, 0));
        Resources.Add("TileButtonsMaximumHeightRequest", 100d);
        Resources.Add("HomeTileButton", new Style(typeof(TileButton))
        {
            Setters =
            {
                new Setter { Property = TileButton.ContentVerticalOptionsProperty, Value = LayoutOptions.Center },
                new Setter { Property = TileButton.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
                new Setter { Property = TileButton.LineBreakModeProperty, Value = LineBreakMode.WordWrap },
                new Setter { Property = TileButton.MaxLinesProperty, Value = -1 }
            }
        });
        Resources.Add("HomeLandscapeTileButton", new Style(typeof(TileButton))
        {
            Setters =
            {
                new Setter { Property = TileButton.ContentVerticalOptionsProperty, Value = LayoutOptions.Center },
                new Setter { Property = TileButton.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
                new Setter { Property = TileButton.LineBreakModeProperty, Value = LineBreakMode.TailTruncation },
                new Setter { Property = TileButton.MaxLinesProperty, Value = 1 },
                new Setter { Property = TileButton.ButtonFontSizeProperty, Value = FindResource("SuperSmallFontSize") },
                new Setter { Property = TileButton.LabelMarginProperty, Value = FindResource("TileButtonsLabelMargin") }
            }
        });
        Resources.Add("InvertedBooleanConverter", new InvertedBoolConverter());

        var header = new AppHeader();
        header.SetBinding(AppHeader.GoToMessagesCommandProperty, nameof(HomeVM.GoToMessagesCommand));
        header.SetValue(AppHeader.ShowSettingsButtonProperty, true);
        header.SetBinding(AppHeader.GoToSettingsCommandProperty, nameof(HomeVM.GoToSettingsCommand));
        SetValue(VeldeRenPanelPage.HeaderProperty, header);

        var associateId = new AssociateIdComponent();
        associateId.SetBinding(VisualElement.IsVisibleProperty, new Binding("ApplicationContext.AnyVehiclesExists", converter: (IValueConverter)FindResource("InvertedBooleanConverter")));
        associateId.SetValue(View.MarginProperty, new Thickness(0, 16, 0, 0));
        associateId.SetBinding(AssociateIdComponent.TitleProperty, Translate("NoAccountOrVehicle"));
        associateId.SetBinding(AssociateIdComponent.DescriptionProperty, Translate("IfYouWantToStartARideAssignVehicle"));
        associateId.SetBinding(AssociateIdComponent.ButtonTextProperty, Translate("AssociateIdWithVehicle"));
        associateId.SetBinding(AssociateIdComponent.ButtonCommandProperty, nameof(HomeVM.GoToIKKCommand));

        var tilesSwitcher = new OrientationDataTemplatesSwitcher();
        tilesSwitcher.SetValue(View.MarginProperty, new Thickness(0, 16, 0, -6));
        tilesSwitcher.SetBinding(VisualElement.IsVisibleProperty, "ApplicationContext.AnyVehiclesExists");
        tilesSwitcher.SetValue(OrientationDataTemplatesSwitcher.PortraitTemplateProperty, new DataTemplate(LoadTilesPortraitTemplate));
        tilesSwitcher.SetValue(OrientationDataTemplatesSwitcher.LandscapeTemplateProperty, new DataTemplate(LoadTilesLandscapeTemplate));

        var vehicleGrid = new Grid();
        vehicleGrid.Children.Add(associateId);
        vehicleGrid.Children.Add(tilesSwitcher);

        var sentBorder = new Border { StrokeThickness = 1 };
        sentBorder.SetAppTheme(Border.StrokeProperty, FindResource("LightThemeBorderGray"), FindResource("DarkThemeBorderGray"));
        sentBorder.SetAppTheme(VisualElement.BackgroundColorProperty, FindResource("DarkThemePrimaryTextColor"), FindResource("DarkThemePopupBackgroundColor"));
        sentBorder.SetValue(View.MarginProperty, (Thickness)FindResource("SmallTopMargin"));
        sentBorder.StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(12) };

        var sentGrid = new Grid
        {
            ColumnDefinitions = { new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Star) }
        };
        sentGrid.SetValue(Microsoft.Maui.Controls.Layout.PaddingProperty, (Thickness)FindResource("ApplicationContainerMargin"));

        var sentLabel = new Label
        {
            VerticalOptions = LayoutOptions.Center,
            HorizontalTextAlignment = TextAlignment.Center
        };
        sentLabel.SetBinding(Label.TextProperty, Translate("SentApplications"));
        sentLabel.SetValue(Label.FontFamilyProperty, FindResource("DefaultSemiBoldFont"));
        sentLabel.SetAppTheme(Label.TextColorProperty, FindResource("LightThemeSecondaryTextColor"), FindResource("DarkThemeSecondaryTextColor"));
        sentLabel.SetValue(Label.FontSizeProperty, (double)FindResource("SmallFontSize"));
        sentGrid.Children.Add(sentLabel);

        var sentListButton = new TransparentButton();
        sentListButton.SetValue(Grid.ColumnProperty, 1);
        sentListButton.SetBinding(Button.TextProperty, Translate("List"));
        sentListButton.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
        sentListButton.SetValue(Button.FontSizeProperty, (double)FindResource("SuperSmallFontSize"));
        sentListButton.SetBinding(Button.CommandProperty, nameof(HomeVM.GoToSentListCommand));
        sentGrid.Children.Add(sentListButton);

        sentBorder.Content = sentGrid;

        var topContent = new VerticalStackLayout();
        topContent.Children.Add(vehicleGrid);
        topContent.Children.Add(sentBorder);
        SetValue(VeldeRenPanelPage.TopContentProperty, topContent);

        var bottomSwitcher = new OrientationDataTemplatesSwitcher();
        bottomSwitcher.SetValue(OrientationDataTemplatesSwitcher.PortraitTemplateProperty, new DataTemplate(LoadBottomPortraitTemplate));
        bottomSwitcher.SetValue(OrientationDataTemplatesSwitcher.LandscapeTemplateProperty, new DataTemplate());
        SetValue(VeldeRenPanelPage.BottomContentProperty, bottomSwitcher);

        var footerSwitcher = new OrientationDataTemplatesSwitcher();
        footerSwitcher.SetValue(OrientationDataTemplatesSwitcher.PortraitTemplateProperty, new DataTemplate(LoadFooterPortraitTemplate));
        footerSwitcher.SetValue(OrientationDataTemplatesSwitcher.LandscapeTemplateProperty, new DataTemplate(LoadFooterLandscapeTemplate));
        SetValue(VeldeRenPanelPage.FooterContentProperty, footerSwitcher);
    }

    private object LoadTilesPortraitTemplate() => CreateHomeTiles();

    private object LoadTilesLandscapeTemplate() => CreateLandscapeTiles();

    private object LoadBottomPortraitTemplate() => CreateVehicleTemplate().CreateContent();

    private object LoadFooterPortraitTemplate() => CreateConfigureRideTile();

    /// <summary>
    /// In landscape the ride configuration tile is the last of the tiles row, so the footer stays
    /// empty.
    /// </summary>
    private object LoadFooterLandscapeTemplate() => new ContentView();

    private object FindResource(string key)
    {
        // Page resources win over application resources of the same key.
        if (Resources.TryGetValue(key, out var value))
            return value;

        return Microsoft.Maui.Controls.Application.Current!.Resources[key];
    }

    private static BindingBase Translate(string key)
    {
        // The translation binding is created without a service provider.
        return ((IMarkupExtension<BindingBase>)new TranslateExtension { Key = key }).ProvideValue(null!);
    }
}
