/*
 * Declares a page, excluded from code coverage, whose constructor only loads the layout defined in
 * its XAML markup.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui.Controls.Xaml;
using Components.MAUI.Extensions;
using veldeRen.Classes.Base;
using veldeRen.ViewModels.Configuration;
using Components.MAUI;

namespace veldeRen.Views.Configuration;

[ExcludeFromCodeCoverage]
public partial class SetPassword : VeldeRenPage
{
    public SetPassword()
    {
        // This must run before any XAML-named element is used, since it creates those elements.
        InitializeComponent();
    }
}
