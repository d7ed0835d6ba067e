/*
 * Code-behind for a VeldeRenPage subclass whose constructor only loads its XAML markup.
 */
using veldeRen.Classes.Base;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Views.Configuration;

[ExcludeFromCodeCoverage]
public partial class ConfigurationComplete : VeldeRenPage
{
	public ConfigurationComplete()
	{
		InitializeComponent();
	}
}
