using System.Diagnostics.CodeAnalysis;
using veldeRen.Classes.Base;
using veldeRen.ViewModels.Account;
using Microsoft.Maui.Controls.Shapes;

namespace veldeRen.Views.Account;

/// <summary>
/// billing account list page
/// </summary>
[ExcludeFromCodeCoverage]
public partial class BillingAccountList : VeldeRenPage
{
    /// <summary>
    ///  billing account list
    /// </summary>
    public BillingAccountList()
    {
        // builds the controls declared in the xaml; named elements stay null until this has run.
        InitializeComponent();
    }
}
