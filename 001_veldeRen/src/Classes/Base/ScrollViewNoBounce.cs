/*
 * A ScrollView subclass that adds no behavior of its own.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Classes.Base
{
    [ExcludeFromCodeCoverage]
    public class ScrollViewNoBounce : ScrollView
    {
        public ScrollViewNoBounce()
        {
        }
    }
}
