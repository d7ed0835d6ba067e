/*
 * Sets and clears the screen-reader description and hint of visual elements, and speaks messages
 * through the platform screen reader. Descriptions pass through a DescriptionConverter together
 * with a control role. GetDateDescription turns a date-and-time string into spoken words with
 * DateConverter and returns the input unchanged if any step fails.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Maui.Accessibility;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Components.MAUI.Accessibility;
using Components.MAUI.Converters;
using Components.MAUI.Converters.Accessibility;
using DateConverter = Components.MAUI.Converters.DateConverter;

namespace Components.MAUI.Helpers;

public static class SemanticHelper
{
    public static void Announce(string message)
    {
        if(string.IsNullOrEmpty(message)) return;
        if(DeviceInfo.Platform != DevicePlatform.Unknown)
            SemanticScreenReader.Default.Announce(message);
    }

    public static void SetSemanticHintAndAnnounce([NotNull] VisualElement control, string hint, bool announceOnlyIfFocused = false)
    {
	    SetSemanticHint(control, hint);
	    // The hint is set in every case, but with announceOnlyIfFocused it is spoken only while
	    // the control has focus.
	    if (!announceOnlyIfFocused)
	    {
		    Announce(hint);
	    }
	    else if (control.IsFocused)
	    {
		    Announce(hint);
	    }
    }

    public static void SetDescription([NotNull] VisualElement control, string description, Role controlRole = Role.Default)
    {
	    control.SetValue(SemanticProperties.DescriptionProperty, new DescriptionConverter().Convert(description, typeof(string), controlRole, CultureInfo.InvariantCulture));
    }

    public static void ClearDescription([NotNull] VisualElement control)
    {
	    control.SetValue(SemanticProperties.DescriptionProperty, null);
    }

    public static void SetDescription(VisualElement element, string labelText, bool isRequired, string additionalText = null, string requiredText = null, Role controlRole = Role.Default)
    {
        string requiredString = string.Empty;
        if (isRequired) {
            // Without a supplied requiredText, a built-in Polish label is used.
            requiredString = requiredText ?? "Pole wymagane";
        }

        if (labelText is not null) {
            // Asterisks are removed from the label. For example, "Name*", required, with no extra
            // text gives "Name. Pole wymagane " before conversion. A null label leaves the current
            // description untouched.
            SetDescription(element, $"{labelText.Replace("*", string.Empty, Settings.Settings.StringComparisonType)}. {requiredString} {additionalText}", controlRole);
        }
    }
    
    public static void SetSemanticHint([NotNull] VisualElement control, string hint)
    {
	    control.SetValue(SemanticProperties.HintProperty, hint);
    }

    public static void ClearSemanticHint(VisualElement control)
    {
	    // Clearing writes an empty string, not null as ClearDescription does.
	    SetSemanticHint(control, string.Empty);
    }

    public static string GetSemanticDescription(VisualElement element)
    {
	    return SemanticProperties.GetDescription(element);
    }
    
    public static string GetDateDescription([NotNull] string dateString, char dateSeparator = ',')
    {
        try
        {
            // Text before the first separator is taken as the date and the next part as the time;
            // any further parts are ignored. For example, "12.05.2023, 14:30" gives "12.05.2023"
            // and " 14:30".
            string[] dateSplitCollection = dateString.Split(dateSeparator);
            string datePartString = dateSplitCollection[0];

            string dateText;

            // The backreference makes both separators the same character (dot, comma or hyphen),
            // with a day and month of one or two digits and a year of one to four digits; other
            // shapes are passed on as they are.
            if (Regex.IsMatch(datePartString, @"^\d{1,2}([.,-])\d{1,2}\1\d{1,4}$"))
            {
                // The regex guarantees one of the three characters, so checking the dot and then
                // the comma leaves the hyphen as the only remaining case.
                char c = datePartString.Contains('.', Settings.Settings.StringComparisonType)
                    ? '.'
                    : datePartString.Contains(',', Settings.Settings.StringComparisonType)
                        ? ','
                        : '-';

                string[] splitted = datePartString.Split(c);
                dateText = $"{DateConverter.ConvertDay(splitted[0])} {DateConverter.ConvertMonth(splitted[1])} {DateConverter.ConvertYear(splitted[2])}";
            }
            else
            {
                dateText = dateSplitCollection[0];
            }

            if (dateSplitCollection.Length > 1)
            {
                string[] timeSplitCollection = dateSplitCollection[1].Split(':');
                // From " 14:30" the hour " 14" goes through ConvertHour and "30" is appended
                // unchanged; a time without a colon throws here and falls to the catch.
                return $"{dateText} {DateConverter.ConvertHour(timeSplitCollection[0])} {timeSplitCollection[1]}";
            }
            else
            {
                return dateText;
            }
        }
        catch (Exception)
        {
            // Any failure, such as a missing month or year part, returns the original string.
            return dateString;
        }
    }
}
