using System.Diagnostics.CodeAnalysis;
#if IOS
using Microsoft.Maui.Handlers;
using UIKit;
#endif

namespace veldeRen.Handlers;

[ExcludeFromCodeCoverage]
public class ScrollViewNoBounceHandler :
#if IOS
    ScrollViewHandler
#else
    Microsoft.Maui.Handlers.ScrollViewHandler
#endif
{
    
}
