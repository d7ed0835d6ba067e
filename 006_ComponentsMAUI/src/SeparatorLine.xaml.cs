/*
 * A BoxView subclass that InitializeComponent configures from its paired XAML.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Components.MAUI;

public partial class SeparatorLine : BoxView
{
    public SeparatorLine() => InitializeComponent();
}
