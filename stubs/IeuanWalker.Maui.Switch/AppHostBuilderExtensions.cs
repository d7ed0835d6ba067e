// Stand-in for IeuanWalker.Maui.Switch's builder hook: registers the custom switch's handler; the app uses no
// such switch, so there is nothing to register here.
using Microsoft.Maui.Hosting;

namespace IeuanWalker.Maui.Switch
{
    public static class AppHostBuilderExtensions
    {
        public static MauiAppBuilder UseSwitch(this MauiAppBuilder builder) => builder;
    }
}
