/*
 * Shared accessibility timing value: the snackbar reading delay, 200, stored as a long.
 */
namespace Components.MAUI.Constants;

public static class AccessibilityConstants
{
    public const long SnackbarReadingDelay = 200;
}
