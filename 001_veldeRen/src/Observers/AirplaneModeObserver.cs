/*
 * Reports the airplane-mode state each time the observed setting changes, reading the global
 * setting afresh and treating a missing value as off. With a null handler, OnChange runs on a
 * binder thread.
 */
using System.Diagnostics.CodeAnalysis;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Provider;

namespace veldeRen.Observers;

[ExcludeFromCodeCoverage]
public class AirplaneModeObserver(Context context, Action<bool> onAirplaneModeChanged) : ContentObserver(null)
{
    public override void OnChange(bool selfChange)
    {
        base.OnChange(selfChange);
        var isAirplaneModeOn = Settings.Global.GetInt(context.ContentResolver, Settings.Global.AirplaneModeOn, 0) != 0;
        onAirplaneModeChanged(isAirplaneModeOn);
    }
}
