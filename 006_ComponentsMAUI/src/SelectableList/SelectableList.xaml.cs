/*
 * Wraps each item of a bound collection in a selectable card (SelectableListItem) and keeps single
 * or multiple selection across those cards. Setting ItemsSource or GroupCollectionItems clears the
 * registered cards and installs new templates on ItemsCollection. Each template instance, when it
 * receives a data item, reuses that item's card or builds one through BuildListItem, which hosts
 * the consumer's ItemTemplate and registers the card in _selectableListItems. A tap either
 * forwards to TapCommand, toggles the card and republishes SelectedItems, or makes the card the
 * only selected one through SelectedItem. SelectedItemPropertyChanged then syncs every registered
 * card and, once _isInitialized is set, runs SelectedItemChangedCommand.
 */
using Components.MAUI.Constants;
using Components.MAUI.Model;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace Components.MAUI.SelectableList;

public sealed partial class SelectableList : ContentView
{
    /// <summary>
    /// Every card built since the last source change, in build order. Selection sweeps walk this
    /// list, and multi-select builds SelectedItems from it, so SelectedItems follows build order
    /// rather than tap order.
    /// </summary>
    private readonly ObservableCollection<SelectableListItem> _selectableListItems = new ObservableCollection<SelectableListItem>();

    /// <summary>
    /// Changing this rebuilds the flat-list item template. Only an ICollection value produces
    /// cards.
    /// </summary>
    public static readonly BindableProperty ItemsSourceProperty =
        BindableProperty.Create(
            propertyName: nameof(ItemsSource),
            returnType: typeof(IEnumerable),
            declaringType: typeof(SelectableList),
            defaultValue: null,
            BindingMode.OneWay,
            propertyChanged: ItemsSourcePropertyChanged);

    /// <summary>
    /// TwoWay so that a single-select tap, which assigns SelectedItem, is pushed back to the bound
    /// source.
    /// </summary>
    public static readonly BindableProperty SelectedItemProperty =
        BindableProperty.Create(
            propertyName: nameof(SelectedItem),
            returnType: typeof(object),
            declaringType: typeof(SelectableList),
            defaultValue: null,
            BindingMode.TwoWay,
            propertyChanged: SelectedItemPropertyChanged);

    /// <summary>
    /// TwoWay. In multi-select mode each tap assigns a fresh list of the selected data items.
    /// </summary>
    public static readonly BindableProperty SelectedItemsProperty =
        BindableProperty.Create(
            propertyName: nameof(SelectedItems),
            returnType: typeof(IEnumerable<object>),
            declaringType: typeof(SelectableList),
            defaultValue: null,
            BindingMode.TwoWay);

    public static readonly BindableProperty ItemTemplateProperty =
        BindableProperty.Create(
            propertyName: nameof(ItemTemplate),
            returnType: typeof(DataTemplate),
            declaringType: typeof(SelectableList),
            defaultValue: null,
            BindingMode.OneWay);

    public static readonly BindableProperty SelectedItemChangedCommandProperty =
        BindableProperty.Create(
            propertyName: nameof(SelectedItemChangedCommand),
            returnType: typeof(ICommand),
            declaringType: typeof(SelectableList),
            defaultValue: null,
            BindingMode.OneWay);

    /// <summary>
    /// Passed to SelectedItemChangedCommand in place of the selected item itself.
    /// </summary>
    public static readonly BindableProperty SelectedItemChangedCommandParameterProperty =
        BindableProperty.Create(
            propertyName: nameof(SelectedItemChangedCommandParameter),
            returnType: typeof(object),
            declaringType: typeof(SelectableList),
            defaultValue: null,
            BindingMode.OneWay);

    /// <summary>
    /// Alternative source: setting it switches ItemsCollection to grouped mode with group header
    /// labels.
    /// </summary>
    public static readonly BindableProperty GroupCollectionItemsProperty =
        BindableProperty.Create(
            propertyName: nameof(GroupCollectionItems),
            returnType: typeof(ObservableCollection<GroupCollectionItem>),
            declaringType: typeof(SelectableList),
            defaultValue: null,
            BindingMode.OneWay,
            propertyChanged: GroupItemsSourcePropertyChanged);

    public static readonly BindableProperty MultiSelectProperty =
        BindableProperty.Create(
            propertyName: nameof(MultiSelect),
            returnType: typeof(bool),
            declaringType: typeof(SelectableList),
            defaultValue: false,
            BindingMode.OneWay);

    public static readonly BindableProperty GroupHeaderFontFamilyProperty =
        BindableProperty.Create(
            propertyName: nameof(GroupHeaderFontFamily),
            returnType: typeof(string),
            declaringType: typeof(SelectableList),
            defaultValue: "MontserratBold",
            BindingMode.OneWay);

    public static readonly BindableProperty GroupHeaderTextColorProperty =
        BindableProperty.Create(
            propertyName: nameof(GroupHeaderTextColor),
            returnType: typeof(Color),
            declaringType: typeof(SelectableList),
            defaultValue: null,
            BindingMode.OneWay);

    /// <summary>
    /// Thickness(0, 16) means 0 horizontally and 16 vertically on each side.
    /// </summary>
    public static readonly BindableProperty GroupHeaderMarginProperty =
        BindableProperty.Create(
            propertyName: nameof(GroupHeaderMargin),
            returnType: typeof(Thickness),
            declaringType: typeof(SelectableList),
            defaultValue: new Thickness(0, 16),
            BindingMode.OneWay);

    /// <summary>
    /// Turning selection off clears the highlight of every card but leaves SelectedItem and
    /// SelectedItems unchanged.
    /// </summary>
    public static readonly BindableProperty SelectionEnabledProperty =
        BindableProperty.Create(
            propertyName: nameof(SelectionEnabled),
            returnType: typeof(bool),
            declaringType: typeof(SelectableList),
            defaultValue: true,
            BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                SelectableList selectableList = (SelectableList)bindable;
                // Acts only on a true-to-false change. For example, old true and new false passes
                // on, while false to true, or a value that stays unchanged, returns here.
                if (!(bool)oldValue || (bool)newValue)
                {
                    return;
                }

                foreach (SelectableListItem item in selectableList._selectableListItems)
                {
                    item.IsSelected = false;
                }
            });

    /// <summary>
    /// Runs with the tapped data item, and only while SelectionEnabled is false.
    /// </summary>
    public static readonly BindableProperty TapCommandProperty =
        BindableProperty.Create(
            propertyName: nameof(TapCommand),
            returnType: typeof(ICommand),
            declaringType: typeof(SelectableList),
            defaultValue: null,
            BindingMode.OneWay);

    /// <summary>
    /// Runs with the new SelectedItems list after each multi-select toggle.
    /// </summary>
    public static readonly BindableProperty SelectedItemsChangedCommandProperty =
        BindableProperty.Create(
            propertyName: nameof(SelectedItemsChangedCommand),
            returnType: typeof(ICommand),
            declaringType: typeof(SelectableList),
            defaultValue: null,
            BindingMode.OneWay);

    /// <summary>
    /// The RoundRectangle default is created once when the static field initializes, and that one
    /// instance is assigned to every card that uses the default.
    /// </summary>
    public static readonly BindableProperty ItemBorderStrokeShapeProperty =
        BindableProperty.Create(
            propertyName: nameof(ItemBorderStrokeShape),
            returnType: typeof(Microsoft.Maui.Controls.Shapes.Shape),
            declaringType: typeof(SelectableList),
            defaultValue: new Microsoft.Maui.Controls.Shapes.RoundRectangle
            {
                CornerRadius = 4
            },
            BindingMode.OneWay);

    public SelectableList()
    {
        // Loads the XAML, which creates ItemsCollection; the property-changed callbacks below
        // write to it.
        InitializeComponent();
    }

    public IEnumerable ItemsSource
    {
        get => (IEnumerable)GetValue(ItemsSourceProperty);

        set => SetValue(ItemsSourceProperty, value);
    }

    public object SelectedItem
    {
        get => GetValue(SelectedItemProperty);

        set => SetValue(SelectedItemProperty, value);
    }

    public IEnumerable<object> SelectedItems
    {
        get => (IEnumerable<object>)GetValue(SelectedItemsProperty);

        set => SetValue(SelectedItemsProperty, value);
    }

    public DataTemplate ItemTemplate
    {
        get => (DataTemplate)GetValue(ItemTemplateProperty);

        set => SetValue(ItemTemplateProperty, value);
    }

    public ICommand SelectedItemChangedCommand
    {
        get => (ICommand)GetValue(SelectedItemChangedCommandProperty);

        set => SetValue(SelectedItemChangedCommandProperty, value);
    }

    public object SelectedItemChangedCommandParameter
    {
        get => GetValue(SelectedItemChangedCommandParameterProperty);

        set => SetValue(SelectedItemChangedCommandParameterProperty, value);
    }

    public ObservableCollection<GroupCollectionItem> GroupCollectionItems
    {
        get => (ObservableCollection<GroupCollectionItem>)GetValue(GroupCollectionItemsProperty);

        // Init-only, so the grouped source can only be assigned while the control is being
        // created.
        init => SetValue(GroupCollectionItemsProperty, value);
    }

    public bool MultiSelect
    {
        get => (bool)GetValue(MultiSelectProperty);

        set => SetValue(MultiSelectProperty, value);
    }

    public string GroupHeaderFontFamily
    {
        get => (string)GetValue(GroupHeaderFontFamilyProperty);

        set => SetValue(GroupHeaderFontFamilyProperty, value);
    }

    public Color GroupHeaderTextColor
    {
        get => (Color)GetValue(GroupHeaderTextColorProperty);

        set => SetValue(GroupHeaderTextColorProperty, value);
    }

    public Thickness GroupHeaderMargin
    {
        get => (Thickness)GetValue(GroupHeaderMarginProperty);

        set => SetValue(GroupHeaderMarginProperty, value);
    }

    public bool SelectionEnabled
    {
        get => (bool)GetValue(SelectionEnabledProperty);

        set => SetValue(SelectionEnabledProperty, value);
    }

    public ICommand TapCommand
    {
        get => (ICommand)GetValue(TapCommandProperty);

        set => SetValue(TapCommandProperty, value);
    }

    public ICommand SelectedItemsChangedCommand
    {
        get => (ICommand)GetValue(SelectedItemsChangedCommandProperty);

        set => SetValue(SelectedItemsChangedCommandProperty, value);
    }

    public Microsoft.Maui.Controls.Shapes.Shape ItemBorderStrokeShape
    {
        get => (Microsoft.Maui.Controls.Shapes.Shape)GetValue(ItemBorderStrokeShapeProperty);

        set => SetValue(ItemBorderStrokeShapeProperty, value);
    }

    /// <summary>
    /// Gates SelectedItemChangedCommand so that the selection reapplied while the first cards are
    /// built does not run it. Once set, it stays true for the life of the control.
    /// </summary>
    private bool _isInitialized;

    /// <summary>
    /// Rebuilds the flat-list template. Here ItemsCollection.ItemsSource is not assigned; only the
    /// template and the grouping flag change.
    /// </summary>
    private static void ItemsSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        SelectableList selectableList = (SelectableList)bindable;
        // Previously built cards are dropped from the registry, so selection sweeps touch only
        // cards built for the new source.
        ClearListItems(selectableList);

        // Only an ICollection is handled; a plain IEnumerable leaves the list empty of cards while
        // the XAML binding still feeds the CollectionView.
        if (newValue is not ICollection itemsSource)
            return;

        // Undoes grouped mode in case GroupCollectionItems was set earlier.
        selectableList.ItemsCollection.IsGrouped = false;

        // The counter and builtItems are captured by this template's closures, so every new
        // ItemsSource starts with a fresh count of zero and an empty card cache.
        int counter = 0;
        Dictionary<object, SelectableListItem> builtItems = new Dictionary<object, SelectableListItem>();

        // Each template instance starts as an empty ContentView. Its card is attached only once a
        // data item arrives as its BindingContext, because a recycled instance may receive a
        // different item.
        selectableList.ItemsCollection.ItemTemplate = new DataTemplate(() =>
        {
            ContentView layout = new ContentView();

            layout.BindingContextChanged += (sender, _) =>
            {
                ContentView contentView = (ContentView)sender;
                if (contentView is not null)
                {
                    if (contentView.BindingContext is not { } bindingContext)
                        return;

                    // When a template instance receives an item that already has a card, it reuses
                    // that card. The card keeps its selection state, and no second card is
                    // registered for the same item; the lookup uses the item's own equality.
                    if (builtItems.TryGetValue(bindingContext, out SelectableListItem existing))
                    {
                        contentView.Content = existing;
                        return;
                    }

                    SelectableListItem newItem = BuildListItem(selectableList, bindingContext);
                    builtItems[bindingContext] = newItem;
                    contentView.Content = newItem;
                }

                // When the first card is built, the selected item is reapplied to the built cards;
                // cards built later take their selection state when they are built.
                if (++counter != 1)
                    return;

                // Passing null as the old value matches the callback signature; the callback does
                // not read it.
                SelectedItemPropertyChanged(selectableList, null, selectableList.SelectedItem);

                // _isInitialized stays false until the first card is built, so the initial
                // SelectedItem only marks a card and does not fire SelectedItemChangedCommand;
                // after that, every non-null change fires it.
                if (!selectableList._isInitialized)
                {
                    selectableList._isInitialized = true;
                }
            };

            return layout;
        });
    }

    /// <summary>
    /// Rebuilds the control for grouped data. Here the groups are assigned directly as
    /// ItemsCollection.ItemsSource, and headers and items get separate templates.
    /// </summary>
    private static void GroupItemsSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        SelectableList selectableList = (SelectableList)bindable;
        ClearListItems(selectableList);

        if (newValue is not IEnumerable<GroupCollectionItem> items)
            return;

        selectableList.ItemsCollection.ItemsSource = items;
        selectableList.ItemsCollection.IsGrouped = true;

        // Group Headers
        selectableList.ItemsCollection.GroupHeaderTemplate = new DataTemplate(() =>
        {
            ContentView layout = new ContentView();
            layout.BindingContextChanged += (sender, _) =>
            {
                ContentView contentView = (ContentView)sender;
                // Header instances whose context is not a GroupCollectionItem are left empty.
                if (((BindableObject)sender)?.BindingContext is not GroupCollectionItem item)
                    return;

                contentView.Content = BuildGroupLabel(selectableList, item);
            };

            return layout;
        });

        // ListItem
        Dictionary<object, SelectableListItem> builtItems = new Dictionary<object, SelectableListItem>();
        // Item template with the same caching as the flat list, but no selection is reapplied
        // afterwards. Each card takes its initial state from SelectedItem inside BuildListItem.
        selectableList.ItemsCollection.ItemTemplate = new DataTemplate(() =>
        {
            ContentView layout = new ContentView();
            layout.BindingContextChanged += (sender, _) =>
            {
                ContentView contentView = (ContentView)sender;
                if (contentView is null)
                    return;

                object item = ((BindableObject)contentView)?.BindingContext;
                if (item is null)
                    return;

                if (builtItems.TryGetValue(item, out SelectableListItem existing))
                {
                    contentView.Content = existing;
                    return;
                }

                SelectableListItem newItem = BuildListItem(selectableList, item);
                builtItems[item] = newItem;
                contentView.Content = newItem;
                // Set after every new card, so from the first one onward any non-null SelectedItem
                // change runs SelectedItemChangedCommand.
                selectableList._isInitialized = true;
            };

            return layout;
        });
    }

    /// <summary>
    /// Builds a group header label whose font family and margin come from the control's properties.
    /// </summary>
    private static Label BuildGroupLabel(SelectableList selectableList, GroupCollectionItem groupCollectionItem)
    {
        Label returnLabel = new Label
        {
            Text = groupCollectionItem.Name,
            FontSize = 16,
            FontFamily = selectableList.GroupHeaderFontFamily,
            Margin = selectableList.GroupHeaderMargin
        };

        // Dynamic Dark Mode
        if (Settings.Settings.DarkModeEnabled)
        {
            // Follows the app theme: PrimaryTextColor in light theme and white in dark theme. When
            // the dark-mode setting is off, the color is fixed regardless of theme.
            returnLabel.SetAppThemeColor(Label.TextColorProperty, ColorsConstants.PrimaryTextColor, Colors.White);
        }
        else
        {
            returnLabel.TextColor = ColorsConstants.PrimaryTextColor;
        }

        // UI Automation
        SemanticProperties.SetHeadingLevel(returnLabel, SemanticHeadingLevel.Level2);
        // The heading level lets screen readers treat each group name as a level-2 heading.
        return returnLabel;
    }

    /// <summary>
    /// Runs on every SelectedItem change and is also called directly when the first flat-list card
    /// is built.
    /// </summary>
    private static void SelectedItemPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        SelectableList selectableList = (SelectableList)bindable;
        foreach (SelectableListItem listItem in selectableList._selectableListItems)
        {
            // The comparison is reference equality, so a data item that is equal but a different
            // instance does not mark its card.
            listItem.IsSelected = listItem.Item == newValue;
        }

        // Writes back the value the property already holds, which raises no further change.
        selectableList.SelectedItem = newValue;
        // A null selection or an empty card registry only clears highlights and runs no command.
        if (newValue is null || selectableList._selectableListItems.Count == 0)
        {
            return;
        }

        if (selectableList._isInitialized && selectableList.SelectedItemChangedCommand != null)
        {
            selectableList.SelectedItemChangedCommand.Execute(selectableList.SelectedItemChangedCommandParameter);
        }
    }

    /// <summary>
    /// Instantiates the consumer's ItemTemplate for one data item, or returns null when no template
    /// is set.
    /// </summary>
    private View GetRowView(object item)
    {
        if (ItemTemplate == null)
            return null;

        object templateInstance;

        // A DataTemplateSelector picks the template for each item, so different rows can use
        // different layouts.
        if (ItemTemplate is DataTemplateSelector selector)
        {
            DataTemplate template = selector.SelectTemplate(item, this);
            templateInstance = template.CreateContent();
        }
        else
        {
            templateInstance = ItemTemplate.CreateContent();
        }

        // Template content may be a View or a ViewCell, whose View is used. Content that is
        // neither makes the cast throw.
        View view = templateInstance as View ?? ((ViewCell)templateInstance).View;
        // Binds the row to the data item so that bindings inside the template resolve against it.
        view.BindingContext = item;
        return view;
    }

    private static void ClearListItems(SelectableList selectableList) =>
        selectableList._selectableListItems.Clear();

    /// <summary>
    /// Creates one card for a data item, registers it, styles it, fills it with the row view and
    /// wires its tap behavior.
    /// </summary>
    private static SelectableListItem BuildListItem(SelectableList selectableList, object item)
    {
        SelectableListItem selectableListItem = new SelectableListItem();
        // Registered before anything else, so the card takes part in later selection sweeps even
        // if building it fails afterwards.
        selectableList._selectableListItems.Add(selectableListItem);

        selectableListItem.Padding = 1d;
        selectableListItem.Margin = new Thickness(0, 0, 0, 10);
        selectableListItem.BorderStrokeShape = selectableList.ItemBorderStrokeShape;

        selectableListItem.ItemContent = selectableList.GetRowView(item);
        selectableListItem.Item = item;
        // The card starts highlighted when its item is already the selected item. This is how
        // cards built after the first one pick up selection, for example while scrolling.
        selectableListItem.IsSelected = item == selectableList.SelectedItem;

        // The CommandParameter is the card itself, so the handler receives the card as
        // selectedItem; the captured item is the data item.
        selectableListItem.GestureRecognizers.Add(new TapGestureRecognizer
        {
            Command = new Command<SelectableListItem>((selectedItem) =>
            {
                // The checks run in order: selection disabled, then multi-select, then
                // single-select. With SelectionEnabled false, MultiSelect is ignored and taps only
                // run TapCommand.
                if (!selectableList.SelectionEnabled)
                {
                    selectableList.TapCommand?.Execute(item);
                }
                else if (selectableList.MultiSelect)
                {
                    selectedItem.IsSelected = !selectedItem.IsSelected;
                    // Republishes the full selection as a new list each time. For example,
                    // selecting cards built first and third yields their items in that order.
                    selectableList.SelectedItems = selectableList._selectableListItems.Where(x => x.IsSelected).Select(x => x.Item).ToList();
                    selectableList.SelectedItemsChangedCommand?.Execute(selectableList.SelectedItems);

                }
                else
                {
                   // Single-select: every card is cleared first, so at most one card stays
                   // highlighted.
                   foreach (SelectableListItem item1 in selectableList._selectableListItems)
                   {
                       item1.IsSelected = false;
                   }

                   // When the tapped item is already selected, the value does not change and no
                   // callback runs, so this tap does not run SelectedItemChangedCommand.
                   selectableList.SelectedItem = selectedItem.Item;
                   // Needed because the sweep above cleared this card and the assignment before it
                   // may raise no change that would re-mark it.
                   selectedItem.IsSelected = true;
                }
            }),
            CommandParameter = selectableListItem,
        });

        return selectableListItem;
    }
}
