using System.ComponentModel.DataAnnotations;

namespace veldeRen.Domain.Enums;

/// <summary>
/// The first member is zero and therefore the default value.
/// </summary>
public enum SettingAccessibilityType
{
    AfterStartupAfterFirstUnlockThisDeviceOnly,
    BeforeStartupWhenUnlocked,

    // The setting names no accessibility.
    None
}
