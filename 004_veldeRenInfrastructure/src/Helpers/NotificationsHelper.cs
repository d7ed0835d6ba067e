/*
 * Resolves theme-dependent icon names and language-specific texts for notifications. Localized
 * content is held as a serialized object with one property per two-letter language code.
 * GetLocalizedText deserializes that object and picks the property by reflection, while
 * CreateLocalizedNotification fills such an object from resource strings for Polish, German,
 * English, Russian and Ukrainian and serializes it.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Resources;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.Notifications;

namespace veldeRen.Infrastructure.Helpers;

public partial class NotificationsHelper : INotificationsHelper
{
    private readonly ISerializationProvider _serializationProvider;

    public NotificationsHelper(ISerializationProvider serializationProvider)
    {
        _serializationProvider = serializationProvider;
    }

    /// <summary>
    /// Appends a theme suffix: "car" becomes "car_light" when IsLight() is true, otherwise
    /// "car_dark".
    /// </summary>
    public string GetIconName(string iconName) => IsLight() ? iconName + "_light" : iconName + "_dark";

    public string GetIconName(NotificationType type)
    {
        // Only VehicleAssigned varies with the theme, and unknown types give an empty name.
        return type switch
        {
            NotificationType.VehicleAssigned => IsLight() ? "vehicle_assigned_light" : "vehicle_assigned_dark",
            NotificationType.ConfigurationCompleted => "configuration_complete",
            NotificationType.DeviceIdAssociation => "device_id_association",
            _ => string.Empty
        };
    }

    public string? GetLocalizedText(string? localizedTexts, string languageCode)
    {
        if (string.IsNullOrEmpty(localizedTexts))
        {
            // Null or empty input gives an empty string, not null.
            return string.Empty;
        }

        var localizedContent = _serializationProvider.Deserialize<LocalizedContentBase>(localizedTexts);

        return GetLocalizedText(localizedContent, languageCode);
    }

    public string? GetLocalizedText(LocalizedContentBase? localizedContentBase, [NotNull] string languageCode)
    {
        // The property name is the first two letters upper-cased, so "de-DE" selects DE and
        // "uk-UA" selects UK. A code shorter than two characters throws, and an unknown code or
        // null content gives null.
        return localizedContentBase?.GetType()
            .GetProperty(languageCode[..2].ToUpperInvariant())?.GetValue(localizedContentBase)?.ToString();
    }

    public string CreateLocalizedNotification(ResourceManager resourceManager, string headerResource, string messageResource, params object[] messageParameters)
    {
        // A null resource manager yields an empty string instead of a serialized message.
        if (resourceManager is null)
        {
            return string.Empty;
        }

        var notificationMessage = new NotificationMessage
        {
            Headers = new Headers(),
            Contents = new Contents()
        };

        var culture = new CultureInfo("pl");
        notificationMessage.Headers.PL = GetTranslation(resourceManager, headerResource, culture);
        // Placeholders are formatted with the invariant culture, so numbers in the parameters read
        // the same in every language.
        notificationMessage.Contents.PL = string.Format(CultureInfo.InvariantCulture, GetTranslation(resourceManager, messageResource, culture), messageParameters);

        culture = new CultureInfo("de");
        notificationMessage.Headers.DE = GetTranslation(resourceManager, headerResource, culture);
        notificationMessage.Contents.DE = string.Format(CultureInfo.InvariantCulture, GetTranslation(resourceManager, messageResource, culture), messageParameters);

        culture = new CultureInfo("en");
        notificationMessage.Headers.EN = GetTranslation(resourceManager, headerResource, culture);
        notificationMessage.Contents.EN = string.Format(CultureInfo.InvariantCulture, GetTranslation(resourceManager, messageResource, culture), messageParameters);

        culture = new CultureInfo("ru");
        notificationMessage.Headers.RU = GetTranslation(resourceManager, headerResource, culture);
        notificationMessage.Contents.RU = string.Format(CultureInfo.InvariantCulture, GetTranslation(resourceManager, messageResource, culture), messageParameters);

        // Ukrainian uses the uk-UA culture, whose first two letters match the UK property read
        // back by GetLocalizedText.
        culture = new CultureInfo("uk-UA");
        notificationMessage.Headers.UK = GetTranslation(resourceManager, headerResource, culture);
        notificationMessage.Contents.UK = string.Format(CultureInfo.InvariantCulture, GetTranslation(resourceManager, messageResource, culture), messageParameters);

        return _serializationProvider.Serialize(notificationMessage);
    }

    /// <summary>
    /// GetString returns null when a resource is found in no culture, and string.Format then throws
    /// ArgumentNullException for the content.
    /// </summary>
    private string GetTranslation(ResourceManager resourceManager, string resource, CultureInfo culture) => resourceManager.GetString(resource, culture)!;
}
