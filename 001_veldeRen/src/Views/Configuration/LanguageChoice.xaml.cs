/*
 * Code-behind whose constructor only builds the view declared in its XAML markup.
 */
using Components.MAUI.Extensions;
using veldeRen.Domain.Models.Common;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Views.Configuration;

[ExcludeFromCodeCoverage]
public partial class LanguageChoice
{
    public LanguageChoice()
    {
        // Generated from the XAML; named elements exist only after this call.
        InitializeComponent();
    }
}
