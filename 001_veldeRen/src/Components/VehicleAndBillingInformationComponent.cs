/*
 * Places a translated caption and an icon button side by side in a two-column grid. The button is
 * bound to this component's ShowInfoCommand.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using Components.MAUI;
using Components.MAUI.Extensions;

namespace veldeRen.Components;

/// <summary>
/// Section header "vehicle and billing account" with an info button running ShowInfoCommand.
/// </summary>
[ExcludeFromCodeCoverage]
public class VehicleAndBillingInformationComponent : ContentView
{
    public static readonly BindableProperty ShowInfoCommandProperty = BindableProperty.Create(
        nameof(ShowInfoCommand), typeof(ICommand), typeof(VehicleAndBillingInformationComponent), null);

    public ICommand ShowInfoCommand
    {
        get => (ICommand)GetValue(ShowInfoCommandProperty);
        set => SetValue(ShowInfoCommandProperty, value);
    }

    public VehicleAndBillingInformationComponent()
    {
        // Both columns are Auto, so the button sits right after the text rather than at the far
        // edge.
        var grid = new Grid
        {
            ColumnDefinitions = { new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Auto) }
        };

        var label = new Label { TextTransform = TextTransform.Uppercase, VerticalOptions = LayoutOptions.Center };
        label.SetBinding(Label.TextProperty, ((IMarkupExtension<BindingBase>)new TranslateExtension { Key = "VehicleAndBillingAccount" }).ProvideValue(null));
        grid.Children.Add(label);

        // The margin of -14 on every side pulls the button into its surroundings, so its size adds
        // less to the row.
        var infoButton = new IconButton { Margin = new Thickness(-14d) };
        infoButton.SetAppTheme<object>(IconButton.IconSourceProperty, "configuration_info_icon", "configuration_info_icon_dark");
        // Together with the next line, this fixes the icon image at 20 by 20, apart from the
        // button's own size.
        infoButton.SetValue(IconButton.ImageHeightRequestProperty, 20d);
        infoButton.SetValue(IconButton.ImageWidthRequestProperty, 20d);
        // The binding's source is this component, so the button runs whichever ShowInfoCommand is
        // currently set.
        infoButton.SetBinding(IconButton.CommandProperty, new Binding(nameof(ShowInfoCommand), source: this));
        Grid.SetColumn(infoButton, 1);
        grid.Children.Add(infoButton);

        Content = grid;
    }
}
