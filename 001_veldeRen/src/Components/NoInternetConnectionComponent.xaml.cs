/*
 * A MAUI Border that gets all its content from its paired XAML markup.
 */
using Components.MAUI.Extensions;
using Microsoft.Maui.Controls;
using System.Diagnostics.CodeAnalysis;
namespace veldeRen.Components;

[ExcludeFromCodeCoverage]
public partial class NoInternetConnectionComponent : Border
{
	/// <summary>
	/// InitializeComponent builds the XAML elements; without it the border stays empty.
	/// </summary>
	public NoInternetConnectionComponent() => InitializeComponent();
}
