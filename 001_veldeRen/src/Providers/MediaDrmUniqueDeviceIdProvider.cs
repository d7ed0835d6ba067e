/*
 * Creates a MediaDrm instance for the fixed scheme UUID, reads its deviceUniqueId property as
 * bytes and returns them as uppercase hex. Any failure prints the exception and returns null, and
 * the instance is disposed either way.
 */
using Android.Media;
using System;
using Java.Util;

namespace veldeRen.Providers;

public class MediaDrmUniqueDeviceIdProvider
{
    public string GenerateUniqueDeviceId()
    {
        MediaDrm wvDrm = null;

        try
        {
            using var wideVineUuid = new UUID(-1301668207276963122L, -6645017420763422227L);
            wvDrm = new MediaDrm(wideVineUuid);
            return Convert.ToHexString(wvDrm.GetPropertyByteArray("deviceUniqueId"));
        }
        catch (Exception e)
        {
            Console.WriteLine(e);

            return null;
        }
        finally
        {
            wvDrm?.Dispose();
        }
    }
}
