/*
 * Constructs this partial settings view by loading its XAML-defined components, and is excluded
 * from code coverage.
 */
using Microsoft.Maui;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Views.Settings;

[ExcludeFromCodeCoverage]
public partial class ThemeSet
{
	public ThemeSet()
	{
		InitializeComponent();
	}
}
