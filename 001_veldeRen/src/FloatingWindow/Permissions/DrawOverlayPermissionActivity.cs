/*
 * A pass-through activity that opens the system overlay-permission screen for this package. When
 * the user returns, it broadcasts whether drawing over other apps is now allowed, then closes. The
 * result comes from Settings.CanDrawOverlays, not from the screen's result code.
 */
using System.Diagnostics.CodeAnalysis;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;

namespace veldeRen.FloatingWindow.Permissions;

[ExcludeFromCodeCoverage]
[Activity]
public class DrawOverlayPermissionActivity : Activity
{
    private const int ActivityRequestCode = 1001;

    protected override void OnCreate(Bundle? savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        using var intent = new Intent(Settings.ActionManageOverlayPermission, Android.Net.Uri.Parse("package:" + PackageName));
        StartActivityForResult(intent, ActivityRequestCode);
    }

    protected override void OnActivityResult(int requestCode, Result resultCode, Intent? data)
    {
        base.OnActivityResult(requestCode, resultCode, data);

        if (requestCode == ActivityRequestCode)
        {
            var isGranted = Settings.CanDrawOverlays(this);

            // An implicit broadcast using the DrawOverlayPermission action and the
            // PermissionGranted extra, the pair that PermissionResultReceiver checks.
            using var intent = new Intent(Constants.DrawOverlayPermission);
            
            intent.PutExtra(Constants.PermissionGranted, isGranted);
            
            SendBroadcast(intent);
            Finish();
        }
    }
}
