using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Popups.Ride;

/// <summary>
/// Generic popup class, needs to get passed all popup info to display properly
/// </summary>
[ExcludeFromCodeCoverage]
public partial class GenericRideIssuePopup
{
    /// <summary>
    /// Default cunstructor
    /// </summary>
    public GenericRideIssuePopup()
    {
        InitializeComponent();
    }

    protected override void OnBindingContextChanged()
    {
        // Without a dark icon, the XAML Icon binding stays for both themes.
        if (BindingContext is GenericRideIssuePopupVM vm
           && !string.IsNullOrWhiteSpace(vm.DarkThemeIcon))
        {
            // Portrait and landscape each have their own image, so both need the theme pair.
            PopupImageP.SetAppTheme(Image.SourceProperty, vm.Icon, vm.DarkThemeIcon);
            PopupImageL.SetAppTheme(Image.SourceProperty, vm.Icon, vm.DarkThemeIcon);
        }

        base.OnBindingContextChanged();
    }
}
