/*
 * Builds in code the layout for the sent lists page as a four-row grid. Row 1 holds the active
 * list, its empty-state label and a loading indicator, and row 3 holds a grouped multi-select
 * available list and its own empty-state label. Which view shows in each shared row depends on
 * bindings to the context's item collections and its IsListRefreshing flag. Styles and converters
 * are looked up in the root page's resources first, then in application resources. Each nested
 * item template gets the same root, so its lookups resolve the same way.
 */
using Components.MAUI.Extensions;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls.Xaml.Internals;

namespace veldeRen.Views.Sent
{
	public partial class ListOfActive : global::veldeRen.Classes.Base.VeldeRenPage
	{
		private sealed partial class SentListsTemplate
		{
			/// <summary>
			/// Builds a new grid on each call. The first three rows size to their content and the
			/// Star row gives the available list whatever height is left.
			/// </summary>
			internal object LoadDataTemplate()
			{
				Grid grid = new Grid();
				grid.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollection(new RowDefinition[]
				{
					new RowDefinition(GridLength.Auto),
					new RowDefinition(GridLength.Auto),
					new RowDefinition(GridLength.Auto),
					new RowDefinition(GridLength.Star)
				}));

				Label activeLabel = new Label();
				Grid.SetRow(activeLabel, 0);
				activeLabel.SetValue(VisualElement.StyleProperty, FindResource("DefaultBoldText"));
				activeLabel.SetValue(View.MarginProperty, FindResource("StandardTopBottomMargin"));
				activeLabel.SetBinding(Label.TextProperty, Translate("Active"));
				grid.Children.Add(activeLabel);

				CollectionView activeList = new CollectionView();
				Grid.SetRow(activeList, 1);
				activeList.SetBinding(ItemsView.ItemsSourceProperty, new Binding("ActiveSentItems"));
				// Limits the active list to 220 units so it cannot push the Star row, and with it
				// the available list, off the screen.
				activeList.SetValue(VisualElement.MaximumHeightRequestProperty, 220d);
				// The list shows only when the AllTrueMultiConverter resource accepts both
				// converted values: the converter named for non-empty lists applied to
				// ActiveSentItems, and the inverted refresh flag.
				MultiBinding activeListVisibility = new MultiBinding
				{
					Converter = (IMultiValueConverter)FindResource("AllTrueMultiConverter")
				};
				activeListVisibility.Bindings.Add(new Binding("ActiveSentItems", converter: (IValueConverter)FindResource("ListNotEmptyConverter")));
				activeListVisibility.Bindings.Add(new Binding("IsListRefreshing", converter: (IValueConverter)FindResource("InvertedBoolConverter")));
				activeList.SetBinding(VisualElement.IsVisibleProperty, activeListVisibility);
				// Passes root to the item template so its FindResource calls search the same page
				// resources.
				activeList.SetValue(ItemsView.ItemTemplateProperty, new DataTemplate(new ActiveSentItemTemplate { root = root }.LoadDataTemplate));
				grid.Children.Add(activeList);

				Label noActiveLabel = new Label();
				// Sits in the same row as the active list. Its binding applies the converter named
				// for empty lists, the opposite of the list's check, and is also gated on not
				// refreshing.
				Grid.SetRow(noActiveLabel, 1);
				noActiveLabel.SetValue(VisualElement.StyleProperty, FindResource("DefaultAppSmallText"));
				noActiveLabel.SetBinding(Label.TextProperty, Translate("NoSentApplications"));
				MultiBinding noActiveVisibility = new MultiBinding
				{
					Converter = (IMultiValueConverter)FindResource("AllTrueMultiConverter")
				};
				noActiveVisibility.Bindings.Add(new Binding("ActiveSentItems", converter: (IValueConverter)FindResource("ListEmptyConverter")));
				noActiveVisibility.Bindings.Add(new Binding("IsListRefreshing", converter: (IValueConverter)FindResource("InvertedBoolConverter")));
				noActiveLabel.SetBinding(VisualElement.IsVisibleProperty, noActiveVisibility);
				grid.Children.Add(noActiveLabel);

				global::Components.MAUI.ActivityIndicator activityIndicator = new global::Components.MAUI.ActivityIndicator();
				Grid.SetRow(activityIndicator, 1);
				// Binds directly to IsListRefreshing. The other two views in row 1 include the
				// inverted flag in their visibility, so the indicator takes the row while a
				// refresh runs.
				activityIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsListRefreshing"));
				activityIndicator.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
				activityIndicator.SetValue(View.MarginProperty, FindResource("HugeTopMargin"));
				grid.Children.Add(activityIndicator);

				Label availableLabel = new Label();
				Grid.SetRow(availableLabel, 2);
				availableLabel.SetValue(VisualElement.StyleProperty, FindResource("DefaultBoldText"));
				availableLabel.SetValue(View.MarginProperty, FindResource("StandardTopBottomMargin"));
				availableLabel.SetBinding(Label.TextProperty, Translate("Available"));
				grid.Children.Add(availableLabel);

				CollectionView availableList = new CollectionView();
				Grid.SetRow(availableList, 3);
				availableList.SetBinding(ItemsView.ItemsSourceProperty, new Binding("AvailableSentListItemGroups"));
				availableList.SetValue(GroupableItemsView.IsGroupedProperty, true);
				availableList.SetValue(SelectableItemsView.SelectionModeProperty, SelectionMode.Multiple);
				// TwoWay, so selections made in the list are written back to
				// SelectedAvailableSents, and SelectedAvailableSentsChangedCommand runs when the
				// selection changes.
				availableList.SetBinding(SelectableItemsView.SelectedItemsProperty, new Binding("SelectedAvailableSents", BindingMode.TwoWay));
				availableList.SetBinding(SelectableItemsView.SelectionChangedCommandProperty, new Binding("SelectedAvailableSentsChangedCommand"));
				availableList.SetBinding(VisualElement.IsVisibleProperty, new Binding("AvailableSentListItemGroups", converter: (IValueConverter)FindResource("ListNotEmptyConverter")));
				availableList.SetValue(GroupableItemsView.GroupHeaderTemplateProperty, new DataTemplate(new AvailableSentGroupHeaderTemplate { root = root }.LoadDataTemplate));
				availableList.SetValue(ItemsView.ItemTemplateProperty, new DataTemplate(new AvailableSentItemTemplate { root = root }.LoadDataTemplate));
				grid.Children.Add(availableList);

				Label noAvailableLabel = new Label();
				Grid.SetRow(noAvailableLabel, 3);
				noAvailableLabel.SetValue(VisualElement.StyleProperty, FindResource("DefaultAppSmallText"));
				noAvailableLabel.SetBinding(Label.TextProperty, Translate("NoSentApplications"));
				// Unlike the active empty label, this binding ignores IsListRefreshing, so it
				// depends only on the groups collection.
				noAvailableLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("AvailableSentListItemGroups", converter: (IValueConverter)FindResource("ListEmptyConverter")));
				grid.Children.Add(noAvailableLabel);

				return grid;
			}

			private object FindResource(string key)
			{
				object value;
				// Page resources are checked first, so a page key hides an application key with
				// the same name. If root is not a VisualElement, the page step is skipped.
				if (root is VisualElement page && page.Resources.TryGetValue(key, out value))
					return value;
				if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
					return value;
				// When no resource matches the key, null is returned, and the casts at the call
				// sites pass that null on as the style or converter.
				return null;
			}

			/// <summary>
			/// Each call creates its own TranslateExtension and asks it for a binding using an
			/// empty XamlServiceProvider, so each label gets a separate binding for its key.
			/// </summary>
			private static BindingBase Translate(string key)
			{
				TranslateExtension extension = new TranslateExtension { Key = key };
				return ((IMarkupExtension<BindingBase>)extension).ProvideValue(new XamlServiceProvider());
			}
		}
	}
}
