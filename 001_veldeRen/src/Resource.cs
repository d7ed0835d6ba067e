using Microsoft.Maui.Platform;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen;

/// <summary>
/// Exposes the generated resource constants under the veldeRen namespace as a Resource type.
/// </summary>
public class Resource : _Microsoft.Android.Resource.Designer.ResourceConstant
{
    public Resource()
    {
    }
}
