/*
 * Page code-behind whose constructor only builds the XAML-declared layout via InitializeComponent,
 * adding no further logic here.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Classes.Base;
using Microsoft.Maui.Controls.Xaml;
using veldeRen.ViewModels.Common;

namespace veldeRen.Views.Common;

[ExcludeFromCodeCoverage]
public partial class NewVersionExists : VeldeRenPage
{
    public NewVersionExists()
    {
        InitializeComponent();
    }
}
