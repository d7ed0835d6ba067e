/*
 * Converts ride history records into display items for a history list: each RideHistoryDto becomes
 * a RideHistoryEvent with a date, a localized header, a body text, an icon name and a flag for
 * showing the body. The constructor registers one AutoMapper map whose member rules call the four
 * private helpers, each keyed on HistoryItemType. Header and body strings come from
 * LocalizationResourceManager at the moment of mapping, and the icon name depends on the theme
 * current then. Items mapped before a language or theme change keep their old text and icon.
 */
using AutoMapper;
using Components.MAUI.Localization;
using veldeRen.Application.Extensions;
using veldeRen.Application.Models;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.RideHistory;
using Newtonsoft.Json;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Mappings
{
    [ExcludeFromCodeCoverage]
    public class RideHistoryDtoToRideEventMap : global::AutoMapper.Profile
    {
        /// <summary>
        /// Base image names; HistoryItemTypeToIconSource appends "_dark" to them under the dark
        /// theme.
        /// </summary>
        private static readonly string HomeImageSource = "ride_event_home";
        private static readonly string InfoImageSource = "ride_event_info";
        private static readonly string BellImageSource = "ride_event_bell";

        public RideHistoryDtoToRideEventMap()
        {
            // Only these five destination members get explicit rules; other members of
            // RideHistoryEvent are left to AutoMapper's default name matching. The helper methods
            // run for each mapped item, not once at configuration time.
            CreateMap<RideHistoryDto, RideHistoryEvent>()
                .ForMember(x => x.Date, opt => opt.MapFrom(y => y.Timestamp.ToSafeDateTimeOffset()))
                .ForMember(x => x.Header, opt => opt.MapFrom(y => HistoryItemTypeToHeader(y.HistoryItemType)))
                .ForMember(x => x.Body, opt => opt.MapFrom(y => HistoryItemTypeToBody(y.HistoryItemType, y.AdditionalData)))
                .ForMember(x => x.IconSource, opt => opt.MapFrom(y => HistoryItemTypeToIconSource(y.HistoryItemType)))
                .ForMember(x => x.IsBodyVisible, opt => opt.MapFrom(y => HistoryItemTypeToIsBodyVisible(y.HistoryItemType)))
            ;
        }

        /// <summary>
        /// Picks a localized title by event type; paired events share one key, e.g. both battery
        /// events show the "BatteryStatus" text and both trailer events the "TrailerWeightExceeded"
        /// text, so the body carries the distinction. Types not listed, such as UserHasWLCCard, get
        /// the fixed unlocalized "Unknown".
        /// </summary>
        private string HistoryItemTypeToHeader(HistoryItemType historyItemType)
        {
            return historyItemType switch
            {
                HistoryItemType.TollStartedEvent => LocalizationResourceManager.Instance["RideStartTolled"].ToString(),
                HistoryItemType.TollCompletedEvent => LocalizationResourceManager.Instance["RideEndTolled"].ToString(),
                HistoryItemType.TollStartedRequestSentEvent => LocalizationResourceManager.Instance["RideStartSent"].ToString(),
                HistoryItemType.TollCompletedRequestSentEvent => LocalizationResourceManager.Instance["RideEndSent"].ToString(),
                HistoryItemType.SentApplicationStartEvent => LocalizationResourceManager.Instance["SentApplicationStart"].ToString(),
                HistoryItemType.SentApplicationCompletionEvent => LocalizationResourceManager.Instance["SentApplicationCompletion"].ToString(),
                HistoryItemType.SentApplicationCancelEvent => LocalizationResourceManager.Instance["SentApplicationCancel"].ToString(),
                HistoryItemType.TrailerWeightExceeded => LocalizationResourceManager.Instance["TrailerWeightExceeded"].ToString(),
                HistoryItemType.TrailerWeightNotExceeded => LocalizationResourceManager.Instance["TrailerWeightExceeded"].ToString(),
                HistoryItemType.BatteryStatusNormalEvent => LocalizationResourceManager.Instance["BatteryStatus"].ToString(),
                HistoryItemType.BatteryStatusWarningEvent => LocalizationResourceManager.Instance["BatteryStatus"].ToString(),
                HistoryItemType.GPSStatusNormalEvent => LocalizationResourceManager.Instance["LocationData"].ToString(),
                HistoryItemType.GPSStatusProblemEvent => LocalizationResourceManager.Instance["LocationData"].ToString(),
                HistoryItemType.InternetStatusNormalEvent => LocalizationResourceManager.Instance["InternetStatus"].ToString(),
                HistoryItemType.InternetStatusProblemEvent => LocalizationResourceManager.Instance["InternetStatus"].ToString(),
                HistoryItemType.FakeGPSDetectedEvent => LocalizationResourceManager.Instance["FakeGPSDetected"].ToString(),
                _ => "Unknown"
            };
        }

        /// <summary>
        /// Builds the body text: a localized status word for most handled types, but for the three
        /// sent-application events a value read from the JSON in additionalData. Every type without
        /// a case falls to "Unknown", and these are exactly the types for which
        /// HistoryItemTypeToIsBodyVisible returns false, so that text stays hidden.
        /// </summary>
        private string HistoryItemTypeToBody(HistoryItemType historyItemType, string additionalData)
        {
            switch (historyItemType)
            {
                case HistoryItemType.SentApplicationStartEvent:
                case HistoryItemType.SentApplicationCompletionEvent:
                case HistoryItemType.SentApplicationCancelEvent:
                    // The body is the SentNumber of the deserialized payload; a JSON null payload
                    // gives a null object and so a null body.
                    var additionalDataObject = JsonConvert.DeserializeObject<RideHistorySpecificSentData>(additionalData);
                    return additionalDataObject?.SentNumber;

                // Trailer events answer Yes or No, battery Low or Normal, GPS and internet
                // LowQuality or Normal; the header names the subject.
                case HistoryItemType.TrailerWeightExceeded:
                    return LocalizationResourceManager.Instance["Yes"].ToString();
                case HistoryItemType.TrailerWeightNotExceeded:
                    return LocalizationResourceManager.Instance["No"].ToString();

                case HistoryItemType.BatteryStatusWarningEvent:
                    return LocalizationResourceManager.Instance["Low"].ToString();
                case HistoryItemType.BatteryStatusNormalEvent:
                    return LocalizationResourceManager.Instance["Normal"].ToString();

                case HistoryItemType.GPSStatusProblemEvent:
                    return LocalizationResourceManager.Instance["LowQuality"].ToString();
                case HistoryItemType.GPSStatusNormalEvent:
                    return LocalizationResourceManager.Instance["Normal"].ToString();

                case HistoryItemType.InternetStatusProblemEvent:
                    return LocalizationResourceManager.Instance["LowQuality"].ToString();
                case HistoryItemType.InternetStatusNormalEvent:
                    return LocalizationResourceManager.Instance["Normal"].ToString();

                default:
                    return "Unknown";
            }
        }

        private string HistoryItemTypeToIconSource(HistoryItemType historyItemType)
        {
            // The theme is read when each item is mapped; with no current Application the light
            // icons are used.
            var theme = Microsoft.Maui.Controls.Application.Current?.RequestedTheme ?? AppTheme.Light;

            // Toll events get the home icon, sent-application events the info icon, and device
            // status and fake GPS events the bell. TrailerWeightNotExceeded has no arm and takes
            // the info icon through the default, as do unlisted types.
            var source = historyItemType switch
            {
                HistoryItemType.TollStartedEvent => HomeImageSource,
                HistoryItemType.TollCompletedEvent => HomeImageSource,
                HistoryItemType.TollStartedRequestSentEvent => HomeImageSource,
                HistoryItemType.TollCompletedRequestSentEvent => HomeImageSource,
                HistoryItemType.SentApplicationStartEvent => InfoImageSource,
                HistoryItemType.SentApplicationCompletionEvent => InfoImageSource,
                HistoryItemType.SentApplicationCancelEvent => InfoImageSource,
                HistoryItemType.TrailerWeightExceeded => InfoImageSource,
                HistoryItemType.BatteryStatusNormalEvent => BellImageSource,
                HistoryItemType.BatteryStatusWarningEvent => BellImageSource,
                HistoryItemType.GPSStatusNormalEvent => BellImageSource,
                HistoryItemType.GPSStatusProblemEvent => BellImageSource,
                HistoryItemType.InternetStatusNormalEvent => BellImageSource,
                HistoryItemType.InternetStatusProblemEvent => BellImageSource,
                HistoryItemType.FakeGPSDetectedEvent => BellImageSource,
                HistoryItemType.UserHasWLCCard => HomeImageSource,
                _ => InfoImageSource
            };

            // Example: BatteryStatusWarningEvent under the dark theme yields
            // "ride_event_bell_dark", under light or unspecified "ride_event_bell".
            return theme == AppTheme.Dark ? $"{source}_dark" : source;
        }

        /// <summary>
        /// True for exactly the eleven types that HistoryItemTypeToBody handles with a case, so
        /// only those items show a body.
        /// </summary>
        private bool HistoryItemTypeToIsBodyVisible(HistoryItemType historyItemType)
        {
            return historyItemType switch
            {
                HistoryItemType.SentApplicationStartEvent => true,
                HistoryItemType.SentApplicationCompletionEvent => true,
                HistoryItemType.SentApplicationCancelEvent => true,
                HistoryItemType.TrailerWeightExceeded => true,
                HistoryItemType.TrailerWeightNotExceeded => true,
                HistoryItemType.BatteryStatusWarningEvent => true,
                HistoryItemType.BatteryStatusNormalEvent => true,
                HistoryItemType.GPSStatusProblemEvent => true,
                HistoryItemType.GPSStatusNormalEvent => true,
                HistoryItemType.InternetStatusProblemEvent => true,
                HistoryItemType.InternetStatusNormalEvent => true,
                _ => false,
            };
        }
    }
}
