/*
 * Reports airplane mode by reading the global airplane-mode system setting; any nonzero value
 * means on, and 0, also the fallback when the setting is absent, means off.
 */
using System.Diagnostics.CodeAnalysis;
using Android.Provider;
using veldeRen.Application.Contracts.Providers;

namespace veldeRen.Providers;

[ExcludeFromCodeCoverage]
public class AirplaneModeProvider : IAirplaneModeProvider
{
    public bool IsAirplaneModeOn()
    {
        return Settings.Global.GetInt(global::Android.App.Application.Context.ContentResolver, Settings.Global.AirplaneModeOn, 0) != 0;
    }
}
