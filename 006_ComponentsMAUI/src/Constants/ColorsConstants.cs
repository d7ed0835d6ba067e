/*
 * Holds the library's colours as static fields. Shared colours come first, then dark-theme
 * variants, then snackbar colours with a dark-theme counterpart for each of the four kinds.
 */
namespace Components.MAUI.Constants;

/// <summary>The library's colours (the light theme's values match the app's Colors.xaml).</summary>
public static class ColorsConstants
{
    /// <summary>
    /// Color.FromArgb reads six-digit hex strings as RGB with no alpha, so these colours are fully
    /// opaque.
    /// </summary>
    public static readonly Color PrimaryTextColor = Color.FromArgb("#343A40");
    public static readonly Color FocusColor = Color.FromArgb("#0052A5");
    public static readonly Color ErrorColor = Color.FromArgb("#AD0000");
    /// <summary>
    /// Has the same value as ErrorColor and SnackbarErrorColor, but separate fields let each be
    /// changed on its own.
    /// </summary>
    public static readonly Color RequiredColor = Color.FromArgb("#AD0000");
    public static readonly Color WhiteColor = Colors.White;
    public static readonly Color BlackColor = Colors.Black;
    /// <summary>
    /// Used as AmountInput's default placeholder colour.
    /// </summary>
    public static readonly Color GrayColor = Color.FromArgb("#737373");
    public static readonly Color DarkBlueColor = Color.FromArgb("#003A75");
    public static readonly Color DarkGrayColor = Color.FromArgb("#222429");
    public static readonly Color DimmedWhiteColor = Color.FromArgb("#F5F5F5");
    public static readonly Color DarkErrorColor = Color.FromArgb("#DE846B");
    public static readonly Color LightThemeColor = Colors.White;
    public static readonly Color LightThemeBorderColor = Color.FromArgb("#E1E1E1");
    public static readonly Color UnfocusedPickerColor = Color.FromArgb("#BABABA");

    public static readonly Color DarkThemeBorderColor = Color.FromArgb("#42434A");
    public static readonly Color DarkThemeFocusColor = Color.FromArgb("#899ACD");
    public static readonly Color DarkThemeUnfocusedBorderColor = Color.FromArgb("#5A5B61");
    public static readonly Color DarkThemeInputBackgroundColor = Color.FromArgb("#2B2D34");
    /// <summary>
    /// Shares its value with DarkThemeBorderColor, just as DarkThemeSnackbarBackgroundColor shares
    /// DarkThemeInputBackgroundColor's value. Changing one field does not change the other.
    /// </summary>
    public static readonly Color DarkThemeLightGrayBackground = Color.FromArgb("#42434A");
    public static readonly Color DarkThemeSnackbarBackgroundColor = Color.FromArgb("#2B2D34");

    public static readonly Color SnackbarPositiveColor = Color.FromArgb("#005D04");
    public static readonly Color SnackbarWarningColor = Color.FromArgb("#E5A000");
    public static readonly Color SnackbarInfoColor = Color.FromArgb("#0052A5");
    public static readonly Color SnackbarErrorColor = Color.FromArgb("#AD0000");
    /// <summary>
    /// Each dark-theme snackbar colour pairs with the light one of the same kind above. The error
    /// and info ones equal DarkErrorColor and DarkThemeFocusColor.
    /// </summary>
    public static readonly Color DarkThemeSnackbarPositiveColor = Color.FromArgb("#7BC47F");
    public static readonly Color DarkThemeSnackbarWarningColor = Color.FromArgb("#F2C94C");
    public static readonly Color DarkThemeSnackbarInfoColor = Color.FromArgb("#899ACD");
    public static readonly Color DarkThemeSnackbarErrorColor = Color.FromArgb("#DE846B");
}
