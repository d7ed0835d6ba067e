/*
 * Code-behind that only builds its XAML-declared controls, excluded from coverage measurement.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Views.Settings;

[ExcludeFromCodeCoverage]
public partial class FloatingWindowOptions : Classes.Base.VeldeRenPage
{
    public FloatingWindowOptions() => InitializeComponent();
}
