using veldeRen.Domain.Models;
using veldeRen.Domain.Models.Common;
using veldeRen.Domain.Models.RideConfiguration;
using veldeRen.Core.Configs;
using veldeRen.Core.Enums;
using veldeRen.Core.Extensions;
using veldeRen.Core.Services;
using veldeRen.Services;
using veldeRen.ViewModels.Sent;
using veldeRen.Views.Notifications;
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
        }

    private DataTemplate CreateSentListTemplate()
    {
        // The factory runs once per group, so each group gets its own grid, label and list.
        return new DataTemplate(() =>
        {
            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto)
                }
            };

            var nameLabel = new Label();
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
            // The item list goes in the second Auto row, under the plate number, which stays in
            // row 0 by default.
            Grid.SetRow(itemsView, 1);
            itemsView.SetBinding(ItemsView.ItemsSourceProperty, new Binding(nameof(SentList.Items)));
            grid.Children.Add(itemsView);

            return grid;
        });
    }

    /// <summary>
    /// Looks up the page's own resources first, then the application's. Returns null when neither
    /// has the key, so the casts at the call sites give a null converter or style rather than
    /// failing.
    /// </summary>
    private object FindResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;

        // The out variable is reused, and "== true" treats a missing Application.Current the same
        // as a missing key.
        return Application.Current?.Resources.TryGetValue(key, out value) == true ? value : null;
    }
}
