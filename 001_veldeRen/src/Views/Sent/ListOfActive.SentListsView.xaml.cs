/*
 * Builds the page's scrollable body in code as a four-row grid. The "Active" title sits in row 0,
 * and row 1 overlays the active list, its empty-state label and a loading indicator. The
 * "Available" title sits in row 2, and row 3 overlays a grouped multi-select list and its own
 * empty label. Bindings resolve against ListOfActiveVM property names through the inherited
 * binding context. Styles and converters come from FindResource, and label text comes from
 * Translate bindings.
 */
using Components.MAUI.Extensions;
using veldeRen.Classes.Base;
using veldeRen.Domain.Models.RideConfiguration;
using veldeRen.ViewModels.Sent;
using Microsoft.Maui.Controls.Xaml;

namespace veldeRen.Views.Sent;

public partial class ListOfActive : VeldeRenPage
{
    private ScrollView CreateSentListsView()
    {
        // Rows 0 and 2 size to their titles, rows 1 and 3 hold overlaid elements, and the last row
        // takes the remaining height.
        var grid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star)
            }
        };

        var activeTitle = new Label
        {
            Style = (Style)FindResource("DefaultBoldText"),
            Margin = (Thickness)FindResource("StandardTopBottomMargin")
        };
        activeTitle.SetBinding(Label.TextProperty, Translate("Active"));
        grid.Children.Add(activeTitle);

        // The active list's height is capped at 220 units no matter how many items it holds.
        var activeList = new CollectionView
        {
            MaximumHeightRequest = 220d,
            ItemTemplate = new DataTemplate(CreateActiveSentItemView)
        };
        Grid.SetRow(activeList, 1);
        activeList.SetBinding(ItemsView.ItemsSourceProperty, new Binding(nameof(ListOfActiveVM.ActiveSentItems)));
        // The active list and its empty label also depend on the inverted IsListRefreshing flag,
        // so they can be hidden while the loading indicator in the same row is shown.
        activeList.SetBinding(VisualElement.IsVisibleProperty, CreateListVisibilityBinding("ListNotEmptyConverter"));
        grid.Children.Add(activeList);

        var noActiveLabel = new Label
        {
            Style = (Style)FindResource("DefaultAppSmallText")
        };
        Grid.SetRow(noActiveLabel, 1);
        noActiveLabel.SetBinding(Label.TextProperty, Translate("NoSentApplications"));
        noActiveLabel.SetBinding(VisualElement.IsVisibleProperty, CreateListVisibilityBinding("ListEmptyConverter"));
        grid.Children.Add(noActiveLabel);

        var loadingIndicator = new global::Components.MAUI.ActivityIndicator
        {
            HorizontalOptions = LayoutOptions.Center,
            Margin = (Thickness)FindResource("HugeTopMargin")
        };
        Grid.SetRow(loadingIndicator, 1);
        loadingIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(ListOfActiveVM.IsListRefreshing)));
        grid.Children.Add(loadingIndicator);

        var availableTitle = new Label
        {
            Style = (Style)FindResource("DefaultBoldText"),
            Margin = (Thickness)FindResource("StandardTopBottomMargin")
        };
        Grid.SetRow(availableTitle, 2);
        availableTitle.SetBinding(Label.TextProperty, Translate("Available"));
        grid.Children.Add(availableTitle);

        var availableList = new CollectionView
        {
            IsGrouped = true,
            SelectionMode = SelectionMode.Multiple,
            GroupHeaderTemplate = new DataTemplate(CreateAvailableGroupHeaderView),
            ItemTemplate = new DataTemplate(CreateAvailableSentItemView)
        };
        Grid.SetRow(availableList, 3);
        availableList.SetBinding(ItemsView.ItemsSourceProperty, new Binding(nameof(ListOfActiveVM.AvailableSentListItemGroups)));
        // TwoWay lets selections made in the view flow back into SelectedAvailableSents, and
        // SelectionChangedCommand is bound so the view model is notified of each change.
        availableList.SetBinding(SelectableItemsView.SelectedItemsProperty, new Binding(nameof(ListOfActiveVM.SelectedAvailableSents), BindingMode.TwoWay));
        availableList.SetBinding(SelectableItemsView.SelectionChangedCommandProperty, new Binding(nameof(ListOfActiveVM.SelectedAvailableSentsChangedCommand)));
        // Unlike row 1, the available list and its empty label use single bindings with no refresh
        // flag, so their visibility ignores IsListRefreshing.
        availableList.SetBinding(VisualElement.IsVisibleProperty, new Binding(
            nameof(ListOfActiveVM.AvailableSentListItemGroups),
            converter: (IValueConverter)FindResource("ListNotEmptyConverter")));
        grid.Children.Add(availableList);

        var noAvailableLabel = new Label
        {
            Style = (Style)FindResource("DefaultAppSmallText")
        };
        Grid.SetRow(noAvailableLabel, 3);
        noAvailableLabel.SetBinding(Label.TextProperty, Translate("NoSentApplications"));
        noAvailableLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(
            nameof(ListOfActiveVM.AvailableSentListItemGroups),
            converter: (IValueConverter)FindResource("ListEmptyConverter")));
        grid.Children.Add(noAvailableLabel);

        return new ScrollView
        {
            Content = grid
        };
    }

    /// <summary>
    /// Combines two inputs with the AllTrueMultiConverter resource: the ActiveSentItems collection
    /// passed through the converter named by listConverterKey, and IsListRefreshing passed through
    /// InvertedBoolConverter. The same method serves the list and its empty label by swapping the
    /// key.
    /// </summary>
    private MultiBinding CreateListVisibilityBinding(string listConverterKey)
    {
        return new MultiBinding
        {
            Converter = (IMultiValueConverter)FindResource("AllTrueMultiConverter"),
            Bindings =
            {
                new Binding(nameof(ListOfActiveVM.ActiveSentItems), converter: (IValueConverter)FindResource(listConverterKey)),
                new Binding(nameof(ListOfActiveVM.IsListRefreshing), converter: (IValueConverter)FindResource("InvertedBoolConverter"))
            }
        };
    }

    /// <summary>
    /// Each active item gets fresh content from the shared template returned by
    /// CreateSentListTemplate.
    /// </summary>
    private object CreateActiveSentItemView() => CreateSentListTemplate().CreateContent();

    private object CreateAvailableGroupHeaderView()
    {
        var header = new Label
        {
            Style = (Style)FindResource("DefaultBoldText"),
            Margin = (Thickness)FindResource("StandardBottomMargin")
        };
        // The header text is the group's Name passed through VehiclePlateNumberConverter.
        header.SetBinding(Label.TextProperty, new Binding(nameof(Model.Sent.SelectableSentListItemGroup.Name), converter: (IValueConverter)FindResource("VehiclePlateNumberConverter")));
        return header;
    }

    /// <summary>
    /// Static because it reads no page resources; each item binds SentModel and IsSelected from a
    /// SelectableSentModel and gets a fixed 8-unit bottom margin.
    /// </summary>
    private static object CreateAvailableSentItemView()
    {
        var sentInfo = new Components.SentInfoComponent { Margin = new Thickness(0d, 0d, 0d, 8d) };
        sentInfo.SetBinding(Components.SentInfoComponent.SentModelProperty, new Binding(nameof(Model.Sent.SelectableSentModel.SentModel)));
        sentInfo.SetBinding(Components.SentInfoComponent.IsSentSelectedProperty, new Binding(nameof(Model.Sent.SelectableSentModel.IsSelected)));
        return sentInfo;
    }

    /// <summary>
    /// Page resources are checked first, then the application dictionary; Application.Current is
    /// asserted non-null, and a key found in neither place makes the indexer throw.
    /// </summary>
    private object FindResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;

        return Microsoft.Maui.Controls.Application.Current!.Resources[key];
    }

    private static BindingBase Translate(string key)
    {
        // ProvideValue is called directly with a null service provider, so the translation binding
        // is produced outside XAML parsing.
        return ((IMarkupExtension<BindingBase>)new TranslateExtension { Key = key }).ProvideValue(null!);
    }
}
