/*
 * Creates the Styles.xaml dictionary on first use of Get and caches it in _styles. Each style
 * property then looks up its key in that dictionary and casts the entry to Style.
 */
namespace Components.MAUI.Providers;

/// <summary>Gives the library's styles and values from Resources/Styles/Styles.xaml by key.</summary>
public static class StylesProvider
{
    private static Resources.Styles.Styles? _styles;

    public static ResourceDictionary Get => _styles ??= new Resources.Styles.Styles();

    public static Style InputLabel => (Style)Get["InputLabelStyle"];

    public static Style ErrorLabel => (Style)Get["ErrorLabelStyle"];

    public static Style Border => (Style)Get["BorderStyle"];

    public static Style BorderFocused => (Style)Get["BorderFocusedStyle"];

    public static Style BorderErrored => (Style)Get["BorderErroredStyle"];
}
