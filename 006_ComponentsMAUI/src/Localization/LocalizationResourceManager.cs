using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

namespace Components.MAUI.Localization;

/// <summary>
/// Localization Manager for localizing strings for the target language of the app
/// </summary>
public class LocalizationResourceManager : INotifyPropertyChanged
{
    /// <summary>
    /// Static, so it is shared by every caller; a later registration replaces the earlier one
    /// rather than adding to it.
    /// </summary>
    private static ResourceManager? _clientApplicationResourceManager;

    private LocalizationResourceManager(ResourceManager? clientProjectResourceManager = null)
    {
        // Starts on the device culture until SetCulture is called.
        Localization.Culture = CultureInfo.CurrentCulture;
        _clientApplicationResourceManager = clientProjectResourceManager;
    }
    /// <summary>
    /// Add a resource dictionary containing localization strings specific to the client project
    /// </summary>
    public static void AddClientAppDictionary(ResourceManager clientProjectResourceManager) => 
        _clientApplicationResourceManager = clientProjectResourceManager;
    
    
    /// <summary>
    /// Indexers are angular brackets used to extract text from Resource file depending on Key value.
    /// </summary>
    /// <param name="resourceKey">It is an string value passed as parameter in indexer to get specific string value from Resource files.</param>
    public object this[string resourceKey]
    {
        get
        {
            // Client resources win; a key they lack falls through to the shared defaults.
            var value = _clientApplicationResourceManager?.GetObject(resourceKey, Localization.Culture);
            if (value != null)
                return value;
            
            // A key missing from both yields an empty string, so GetLocalizedString never returns
            // null.
            return Localization.ResourceManager.GetObject(resourceKey, Localization.Culture) ?? string.Empty;
        }
    }

    public event PropertyChangedEventHandler? PropertyChanged;
    public event PropertyChangedEventHandler? CurrentLanguageChanged;

    public static string GetLocalizedString(string key) => Instance[key].ToString();

    /// <summary>
    /// Singleton Resource Manager
    /// </summary>
    public static LocalizationResourceManager Instance { get; } = new(null);

    public void SetCulture(CultureInfo culture)
    {
        Localization.Culture = culture;
        // A null property name means all properties changed, so every indexer binding re-reads its
        // text.
        CurrentLanguageChanged?.Invoke(this, new PropertyChangedEventArgs(null));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
    }
}
