using G = Microsoft.Maui.TextAlignment;
using P = Android.Views.TextAlignment;

namespace Components.MAUI.Extensions;

public static class TextAlignmentExtensions
{
    /// <summary>
    /// Only Start, Center and End are mapped; any other value throws.
    /// </summary>
    public static P ToPlatform(this G textAlignment) => textAlignment switch
    {
        G.End => P.TextEnd,
        G.Start => P.TextStart,
        G.Center => P.Center,
        _ => throw new NotImplementedException()
    };
}
