/*
 * A page whose only behavior is loading its declared layout on construction.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Classes.Base;

namespace veldeRen.Views.Common;

[ExcludeFromCodeCoverage]
public partial class Error : VeldeRenPage
{
    public Error()
    {
        InitializeComponent();
    }
}
