/*
 * Settings page code-behind whose constructor only loads the components declared in its paired
 * markup.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Classes.Base;

namespace veldeRen.Views.Settings;

[ExcludeFromCodeCoverage]
public partial class SecurityOptions : VeldeRenPage
{
    public SecurityOptions()
    {
        InitializeComponent();
    }
}
