/*
 * Shared intent action names and extra keys. Each value is the property's own name, produced by
 * nameof.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.FloatingWindow;

[ExcludeFromCodeCoverage]
public static class Constants
{
    public static string DrawOverlayPermission => nameof(DrawOverlayPermission);
    public static string PermissionGranted => nameof(PermissionGranted);
    public static string RideMonitorEvent => nameof(RideMonitorEvent);
}
