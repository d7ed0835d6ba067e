/*
 * Builds this page's sent-list views in code rather than XAML. The constructor gives the
 * orientation switcher one template factory for both portrait and landscape. The list template
 * lays out a grid per list, with a converted name header over a nested CollectionView of its
 * items. Each item uses the item template, which wires a shared command to that item.
 */
using veldeRen.Domain.Models.RideConfiguration;
using veldeRen.ViewModels.Sent;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Extensions.DependencyInjection;
using veldeRen.Classes.Base;

namespace veldeRen.Views.Sent;

public partial class ListOfActive : VeldeRenPage
{

    public ListOfActive()
        {
            InitializeComponent();
            // Both orientations use the same factory, so rotating the device does not change the
            // layout.
            SentListsSwitcher.PortraitTemplate = new DataTemplate(CreateSentListsView);
            SentListsSwitcher.LandscapeTemplate = new DataTemplate(CreateSentListsView);
        }

    private DataTemplate CreateSentListTemplate()
    {
        return new DataTemplate(() =>
        {
            // Both rows size to their content: the header takes the default row 0 and the items go
            // in row 1.
            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto)
                }
            };

            var nameLabel = new Label();
            // The list's Name is shown through the plate-number converter rather than as raw text.
            nameLabel.SetBinding(Label.TextProperty,
                new Binding(nameof(SentList.Name), converter: (IValueConverter)FindResource("VehiclePlateNumberConverter")));
            nameLabel.Style = (Style)FindResource("DefaultBoldText");
            nameLabel.Margin = (Thickness)FindResource("StandardBottomMargin");
            grid.Children.Add(nameLabel);

            var itemsView = new CollectionView
            {
                SelectionMode = SelectionMode.None,
                ItemTemplate = CreateSentItemTemplate()
            };
            // Without this the collection would share row 0 and overlap the header.
            Grid.SetRow(itemsView, 1);
            itemsView.SetBinding(ItemsView.ItemsSourceProperty, new Binding(nameof(SentList.Items)));
            grid.Children.Add(itemsView);

            return grid;
        });
    }

    /// <summary>
    /// One SENT application of an active group; the "more" button opens its actions.
    /// </summary>
    private static DataTemplate CreateSentItemTemplate()
    {
        return new DataTemplate(() =>
        {
            var sentInfo = new Components.SentInfoComponent { Margin = new Thickness(0d, 0d, 0d, 8d) };
            sentInfo.SetBinding(Components.SentInfoComponent.SentItemProperty, new Binding("."));
            // The command is on the page's ListOfActiveVM, not on the item. The binding therefore
            // climbs to the nearest ancestor whose BindingContext is of that type.
            sentInfo.SetBinding(Components.SentInfoComponent.MoreCommandProperty,
                new Binding(nameof(ListOfActiveVM.OpenSentDetailsCommand), source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ListOfActiveVM))));
            // The item itself is the command parameter, so the shared command knows which
            // application's button was pressed.
            sentInfo.SetBinding(Components.SentInfoComponent.MoreCommandParameterProperty, new Binding("."));
            return sentInfo;
        });
    }
}
