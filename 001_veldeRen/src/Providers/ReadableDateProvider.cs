/*
 * Formats a past date as a localized relative phrase: minute-based phrases under an hour, the time
 * of day for earlier today, and otherwise the full date and time.
 */
using System;
using System.Globalization;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Providers;

namespace veldeRen.Providers;

public class ReadableDateProvider : IReadableDateProvider
{
    private IDateTimeService _dateTimeService;

    public ReadableDateProvider(IDateTimeService dateTimeService)
    {
        _dateTimeService = dateTimeService;
    }

    public string GetReadableDateComparedWithNow(DateTime dateToUse)
    {
        var now = _dateTimeService.Now;
        string readableDate;

        // The date is converted to local time and the minute difference is truncated, so 59.9
        // minutes gives 59.
        int passedTime = (int)(now - dateToUse.ToLocalTime()).TotalMinutes;

        if (passedTime < 60)
        {
            // From 22 minutes on, the last digit picks the wording: 22, 34 or 43 use the
            // LessThan5MinutesAgo text, while 25 or 30 use MinutesAgo. The values 2 to 4 also use
            // LessThan5MinutesAgo.
            readableDate = passedTime switch
            {
                0 => Resources.Localization.Localization.Now,
                1 => Resources.Localization.Localization.MinuteAgo,
                < 5 => string.Format(CultureInfo.InvariantCulture,
                    Resources.Localization.Localization.LessThan5MinutesAgo, passedTime),
                < 22 => string.Format(CultureInfo.InvariantCulture,
                    Resources.Localization.Localization.MinutesAgo, passedTime),
                _ => passedTime % 10 is 2 or 3 or 4
                    ? string.Format(CultureInfo.InvariantCulture,
                        Resources.Localization.Localization.LessThan5MinutesAgo, passedTime)
                    : string.Format(CultureInfo.InvariantCulture,
                        Resources.Localization.Localization.MinutesAgo, passedTime)
            };
        }
        else if (passedTime < now.Hour * 60 + now.Minute)
        {
            // Reached when the gap is shorter than the minutes since local midnight, meaning the
            // date fell today: at 14:30, a date 120 minutes back shows 12:30.
            readableDate = dateToUse.ToLocalTime().ToString("HH:mm", global::Components.MAUI.Settings.Settings.Culture);
        }
        else
        {
            readableDate = dateToUse.ToLocalTime()
                .ToString("dd.MM.yyyy, HH:mm", global::Components.MAUI.Settings.Settings.Culture);
        }

        return readableDate;
    }
}
