/*
 * Code-behind for a resource dictionary whose entries come from its paired XAML markup.
 */
using Components.MAUI.Constants;
using Components.MAUI.Settings;

namespace Components.MAUI.Resources.Styles;

public partial class Styles : ResourceDictionary
{
	public Styles()
	{
		// Fills this dictionary with the resources declared in that markup.
		InitializeComponent();
	}
}
