/*
 * Builds a device fingerprint string from Android Build properties joined by spaces, so the result
 * changes whenever any of those properties differs. A null ABI list contributes nothing, and
 * devicePart ends with a space, so two spaces separate the two parts.
 */
using System.Collections.Generic;

namespace veldeRen.Providers;

public class PseudoUniqueDeviceIdProvider
{
    public string GenerateUniqueDeviceId()
    {
        var devicePart = $"{(global::Android.OS.Build.Board)} {(global::Android.OS.Build.Brand)} {string.Join(" ",
            global::Android.OS.Build.SupportedAbis ?? new List<string>())} {(global::Android.OS.Build.Device)} {(global::Android.OS.Build.Manufacturer)} {(global::Android.OS.Build.Model)} {(global::Android.OS.Build.Product)} ";

        var buildPart = $"{(global::Android.OS.Build.Id)} {(global::Android.OS.Build.Display)} {(global::Android.OS.Build.Host)} {(global::Android.OS.Build.Type)} {(global::Android.OS.Build.User)} {(global::Android.OS.Build.Tags)}";

        return devicePart + " " + buildPart;
    }
}
