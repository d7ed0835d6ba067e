/*
 * Builds the panel for a ride in progress and wires it to show a finish-ride confirmation popup.
 * The parameterless constructor loads the XAML, looks up the message box by name, and subscribes
 * to the RideInProgressVM message that opens it. ApplyContent builds a three-column grid in code:
 * a system-info component, a stack with a localized title and the ride timer, and a finish button.
 * Any exception in either path is passed to Issues.HandleIssue rather than rethrown.
 */
using Components.MAUI.Extensions;
using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.Customs.MessageControls;
using veldeRen.Customs.PopupControls;
using veldeRen.Enums;
using veldeRen.Enums.Ride;
using veldeRen.Extensions;
using veldeRen.Helpers;
using veldeRen.ViewManagers.Ride;
using veldeRen.ViewModels.Ride;
using veldeRen.Views.Additional;
using Microsoft.Maui.Controls.Xaml;
using Prism.Ioc;
using Prism.Navigation;

namespace veldeRen.Views.Ride;

using Application = Microsoft.Maui.Controls.Application;

public partial class RideInProgress : VeldeRenPanelPage
{
    /// <summary>
    /// Set only by the parameterless constructor, after InitializeComponent has created the named
    /// XAML element.
    /// </summary>
    private readonly ApplicationMessageBox _finishRideMessageBox;

    /// <summary>
    /// Default Constructor
    /// </summary>
    public RideInProgress()
    {
        try
        {
            InitializeComponent();

            _finishRideMessageBox = this.FindByName<ApplicationMessageBox>("finishRideMessageBox");

            // Unsubscribing first leaves this page with at most one handler for the key, so one
            // message opens the popup once.
            MessagingCenter.Unsubscribe<RideInProgressVM>(this, RideInProgressVM.SHOW_FINISH_RIDE_MESSAGE_BOX_KEY);
            MessagingCenter.Subscribe<RideInProgressVM>(this, RideInProgressVM.SHOW_FINISH_RIDE_MESSAGE_BOX_KEY, sender => _finishRideMessageBox.ShowPopup());
        }
        catch (Exception e)
        {
            Issues.HandleIssue(Area.VIEW_MODEL, e);
        }
    }
    /// <summary>
    /// This constructor only calls the base, so it neither loads the XAML, sets
    /// _finishRideMessageBox, nor subscribes to the finish-ride message.
    /// </summary>
    public RideInProgress(INavigationService navigationService, IContainerProvider containerProvider)
        : base(navigationService, containerProvider) { }

    protected override void ApplyContent()
    {
        try
        {
            var systemInfo = new Components.SystemInfoComponent()
            {
                IsSystemStatusVisible = false
            };
            Grid.SetColumn(systemInfo, 0);
            // Binding paths are resolved against the page's BindingContext, so the view model must
            // expose RideService with these nested properties.
            systemInfo.SetBinding(Components.SystemInfoComponent.RideMonitorServiceProperty, new Binding("RideService.RideMonitorService"));
            systemInfo.SetBinding(Components.SystemInfoComponent.ShowSystemInfoCommandProperty, new Binding(nameof(RideInProgressVM.ShowSystemInfoCommand)));

            // A missing resource key or a wrong-typed resource throws inside the try, and the
            // panel content is then not set.
            var titleLabel = new Label
            {
                Style = (Style)Application.Current.Resources["DefaultTextColorLabel"],
                FontSize = (double)Application.Current.Resources["SmallFontSize"],
                HorizontalOptions = LayoutOptions.Center
            };
            titleLabel.SetValue(Label.FontFamilyProperty, Application.Current.Resources["BoldFont"]);
            // ProvideValue(null) returns a binding whose text is the translation of the key
            // "RideInProgress".
            titleLabel.SetBinding(Label.TextProperty, ((IMarkupExtension<BindingBase>)new TranslateExtension { Key = "RideInProgress" }).ProvideValue(null));

            var timeLabel = new Label
            {
                Style = (Style)Application.Current.Resources["DefaultTextColorLabel"],
                FontSize = (double)Application.Current.Resources["BiggerFontSize"],
                HorizontalOptions = LayoutOptions.Center
            };
            timeLabel.SetValue(Label.FontFamilyProperty, Application.Current.Resources["BoldFont"]);
            timeLabel.SetBinding(Label.TextProperty, new Binding("RideService.RideTimer.TimeString"));

            var timeStack = new VerticalStackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                Margin = (Thickness)Application.Current.Resources["StandardTopMargin"],
                Children =
                {
                    titleLabel,
                    timeLabel
                }
            };
            Grid.SetColumn(timeStack, 1);

            // Look comes from the FinishRideButtonStyle resource; margin is 24 on top and 8 below.
            var finishButton = new Button
            {
                Style = (Style)Application.Current.Resources["FinishRideButtonStyle"],
                Margin = new Thickness(0, 24, 0, 8)
            };
            Grid.SetColumn(finishButton, 2);

            // Star widths split the space left after two 4-unit gaps; on 408 units wide, 400
            // remain, giving columns of 160, 120 and 120.
            Content = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition(new GridLength(40, GridUnitType.Star)),
                    new ColumnDefinition(new GridLength(30, GridUnitType.Star)),
                    new ColumnDefinition(new GridLength(30, GridUnitType.Star)),
                },
                ColumnSpacing = 4,
                Margin = (Thickness)Application.Current.Resources["StandardBottomMargin"],
                Children =
                {
                    systemInfo,
                    timeStack,
                    finishButton
                }
            };
        }
        catch (Exception e) { Issues.HandleIssue(Area.VIEW, e); }
    }
}
