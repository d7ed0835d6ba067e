/*
 * Code-behind partial class, excluded from code coverage, that only loads its XAML layout.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Classes.Base;

namespace veldeRen.Popups.Sent;

[ExcludeFromCodeCoverage]
public partial class SentActionsPopup
{
    /// <summary>
    /// InitializeComponent is generated from the paired XAML file and creates its elements.
    /// </summary>
    public SentActionsPopup() => InitializeComponent();
}
