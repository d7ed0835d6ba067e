using System.Globalization;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.RideConfiguration;

namespace veldeRen.Converters;

/// <summary>
/// Counts the active SENT items over all lists of a ride configuration.
/// </summary>
public class ActiveSentCountConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        => value is IEnumerable<SentList> sentLists
            ? sentLists.Where(x => x?.Items is not null).SelectMany(x => x.Items).Count(x => x.SentStatus == (int)SentStatus.Active)
            : 0;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
}
