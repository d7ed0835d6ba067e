using System.Diagnostics.CodeAnalysis;
using veldeRen.Classes.Base;
using veldeRen.ViewModels.Sent;
using Microsoft.Maui.Controls.Xaml;

namespace veldeRen.Views.Sent;

/// <summary>
/// A page for managing active applications.
/// </summary>
[ExcludeFromCodeCoverage]
public partial class ListOfActive : VeldeRenPage
{
	#region Constructor &Initialization

    /// <summary>
    /// Initializes the page with all necessary components.
    /// </summary>
    /// <param name="viewmodel">The view model.</param>
    public ListOfActive(ListOfActiveVM viewmodel) : base(viewmodel)
    {
        // Set before InitializeComponent so the XAML bindings, compiled against ListOfActiveVM,
        // resolve against the view model as soon as they are created.
        BindingContext = viewmodel;
        InitializeComponent();
    }

	#endregion

}
