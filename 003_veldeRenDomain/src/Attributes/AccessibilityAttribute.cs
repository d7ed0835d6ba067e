/*
 * Attribute that holds one SettingAccessibilityType; Setting uses it on SelectedTheme,
 * SelectedEnvironmentSettings and AcceptedVersion.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Enums;

namespace veldeRen.Domain.Attributes;

[ExcludeFromCodeCoverage]
public class AccessibilityAttribute : Attribute
{
    public AccessibilityAttribute(SettingAccessibilityType type)
        => Type = type;

    public SettingAccessibilityType Type { get; }
}
