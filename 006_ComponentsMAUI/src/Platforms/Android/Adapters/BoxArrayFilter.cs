/*
 * Filter for BoxArrayAdapter that ignores the typed constraint and returns every item.
 */
using System.Collections;
using Android.Runtime;
using Android.Widget;
using Java.Lang;

namespace Components.MAUI.Platforms.Android.Adapters;

internal sealed class BoxArrayFilter : Filter
{
    private readonly JavaList<string> _objects;
        
    /// <summary>
    /// Items are cast to string here, so a non-string item throws when the filter is created.
    /// </summary>
    public BoxArrayFilter(IList objects) => _objects = new JavaList<string>(objects.Cast<string>());
        
    /// <summary>
    /// Any typed text, for example "ab", still yields all items with their count.
    /// </summary>
    protected override FilterResults PerformFiltering(ICharSequence? constraint) => new()
    {
        Values = _objects,
        Count = _objects.Count
    };

    /// <summary>
    /// Left empty, so filtering never changes what the adapter shows.
    /// </summary>
    protected override void PublishResults(ICharSequence? constraint, FilterResults? results)
    {
    }

    protected override void Dispose(bool disposing)
    {
        _objects.Dispose();
        base.Dispose(disposing);
    }
}
