/*
 * A content view whose XAML layout can bind to Balance, a one-way bindable value of any type.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Components;

[ExcludeFromCodeCoverage]
public partial class PriceComponent : ContentView
{
	/// <summary>
	/// Balance defaults to null, and OneWay binding carries source changes into the view only.
	/// </summary>
	public static readonly BindableProperty BalanceProperty =
		BindableProperty.Create(nameof(Balance), typeof(object), typeof(PriceComponent), null, BindingMode.OneWay);

	public object Balance
	{
		get { return (object)GetValue(BalanceProperty); }
		set { SetValue(BalanceProperty, value); }
	}

	public PriceComponent()
	{
		InitializeComponent();
	}
}
