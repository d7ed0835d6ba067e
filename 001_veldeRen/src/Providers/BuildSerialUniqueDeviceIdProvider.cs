/*
 * Reads the hardware serial number: the Build.Serial field below Android 8.0 (API 26) and
 * Build.GetSerial() from 8.0 on. Any exception is printed to the console and yields null.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Providers;

public class BuildSerialUniqueDeviceIdProvider
{
    public string GenerateUniqueDeviceId()
    {
        try
        {
            return global::Android.OS.Build.VERSION.SdkInt < global::Android.OS.BuildVersionCodes.O
                ? global::Android.OS.Build.Serial
                : global::Android.OS.Build.GetSerial();
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            return null;
        }
    }
}
