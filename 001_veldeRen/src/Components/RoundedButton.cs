/*
 * Button whose corner radius is forced to 8 each time a size is allocated.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Components
{
    [ExcludeFromCodeCoverage]
    public class RoundedButton : Button
    {
        protected override void OnSizeAllocated(double width, double height)
        {
            // Any radius set elsewhere is overwritten on the next resize.
            CornerRadius = 8;
            base.OnSizeAllocated(width, height);
        }
    }
}
