/*
 * Reflection helpers that read attributes on the enum field matching a Setting value. From these
 * they produce a platform-specific display name or an accessibility type.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using veldeRen.Domain.Attributes;
using veldeRen.Domain.Enums;
using Microsoft.Maui.Devices;

namespace veldeRen.Extensions;

[ExcludeFromCodeCoverage]
public static class SettingExtensions
{
    public static string ToDescriptionString(this Setting setting)
    {
        // The field is found by the value's name. An undefined numeric value has no such field, so
        // the result is an empty string.
        var fieldInfo = setting.GetType().GetField(setting.ToString());
        if (fieldInfo is null)
        {
            return string.Empty;
        }

        // On iOS, an IosSettingNameAttribute takes precedence. Without one, and on every other
        // platform, the first SettingNameAttribute's Name is returned, or empty if there is none.
        if (DeviceInfo.Current.Platform == DevicePlatform.iOS)
        {
            if ((IosSettingNameAttribute[])fieldInfo.GetCustomAttributes(typeof(IosSettingNameAttribute), false) is
                { Length: > 0 } attributes)
            {
                return attributes[0].Name;
            }
        }

        if ((NameAttribute[])fieldInfo.GetCustomAttributes(typeof(SettingNameAttribute), false) is not
            { Length: > 0 } defaultAttributes)
        {
            return string.Empty;
        }

        return defaultAttributes[0].Name;
    }

    public static SettingAccessibilityType GetAccessibilityType(this Setting setting)
    {
        var fieldInfo = setting.GetType().GetField(setting.ToString());

        if (fieldInfo is null)
        {
            return SettingAccessibilityType.None;
        }

        // A missing field and a missing attribute both result in SettingAccessibilityType.None.
        var attribute = (AccessibilityAttribute)fieldInfo.GetCustomAttribute(typeof(AccessibilityAttribute), false);

        return attribute?.Type ?? SettingAccessibilityType.None;
    }
}
