/*
 * Appends a sequence to any IList. Both arguments must be non-null, and a List gets its bulk
 * AddRange.
 */
namespace veldeRen.Application.Extensions;

public static class ListExtensions
{
    public static void AddRange<T>(this IList<T> source, IEnumerable<T> newList)
    {
        ArgumentNullException.ThrowIfNull(source, nameof(source));
        ArgumentNullException.ThrowIfNull(newList, nameof(newList));

        if (source is List<T> list)
        {
            list.AddRange(newList);
        }
        else
        {
            // Any other IList implementation receives the items one at a time through Add.
            foreach (var item in newList)
            {
                source.Add(item);
            }
        }
    }
}
