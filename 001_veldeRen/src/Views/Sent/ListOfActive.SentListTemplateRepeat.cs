/*
 * Builds the layout for one sent list in code as a two-row grid. The first row shows the bound
 * Name through a converter and a style taken from resources. The second row is a non-selectable
 * nested list of the list's Items, each laid out by LoadSentItemTemplate.
 */
using veldeRen.Domain.Models.RideConfiguration;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace veldeRen.Views.Sent
{
	public partial class ListOfActive : global::veldeRen.Classes.Base.VeldeRenPage
	{
		private object LoadSentListTemplate()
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
			nameLabel.SetBinding(Label.TextProperty, new Binding(nameof(SentList.Name), converter: FindStaticResource("VehiclePlateNumberConverter") as IValueConverter));
			nameLabel.Style = FindStaticResource("DefaultBoldText") as Style;
			// The type pattern keeps the default margin when the key is missing or holds a
			// non-Thickness value.
			if (FindStaticResource("StandardBottomMargin") is Thickness margin)
			{
				nameLabel.Margin = margin;
			}
			grid.Children.Add(nameLabel);

			var itemsView = new CollectionView();
			Grid.SetRow(itemsView, 1);
			itemsView.SetBinding(ItemsView.ItemsSourceProperty, new Binding(nameof(SentList.Items)));
			itemsView.SelectionMode = SelectionMode.None;
			itemsView.ItemTemplate = new DataTemplate(LoadSentItemTemplate);
			grid.Children.Add(itemsView);

			return grid;
		}

		/// <summary>
		/// Page resources shadow application resources with the same key; if neither has it, the
		/// result is null and the callers' casts give null.
		/// </summary>
		private object FindStaticResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
			{
				return value;
			}
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
			{
				return value;
			}
			return null;
		}
	}
}
