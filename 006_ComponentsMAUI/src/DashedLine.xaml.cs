/*
 * Code-behind for a content view whose constructor only loads its XAML-defined content.
 */
using Microsoft.Maui.Controls;

namespace Components.MAUI;

public partial class DashedLine : ContentView
{
	public DashedLine()
	{
		InitializeComponent();
	}
}
