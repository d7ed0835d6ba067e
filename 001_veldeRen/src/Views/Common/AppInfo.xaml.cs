/*
 * Partial XAML page class deriving from VeldeRenPage, with no logic beyond loading its markup.
 */
using veldeRen.Classes.Base;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Views.Common;

[ExcludeFromCodeCoverage]
public partial class AppInfo
    : VeldeRenPage
{
    /// <summary>
    /// InitializeComponent is generated from the XAML and builds the page's declared content.
    /// </summary>
    public AppInfo() => InitializeComponent();
}
