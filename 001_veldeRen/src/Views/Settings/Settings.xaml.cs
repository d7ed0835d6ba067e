/*
 * Settings page code-behind; its constructor only builds the components declared in its XAML
 * markup.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Views.Settings;

[ExcludeFromCodeCoverage]
public partial class Settings : Classes.Base.VeldeRenPage
{
	public Settings()
	{
		InitializeComponent();
	}
}
