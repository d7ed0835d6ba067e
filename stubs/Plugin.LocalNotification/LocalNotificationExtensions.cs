// Stand-in for Plugin.LocalNotification's MauiAppBuilder hook UseLocalNotification.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Plugin.LocalNotification;

public static class LocalNotificationExtensions
{
    /// <summary>Makes the notification service available to the app's services.</summary>
    public static MauiAppBuilder UseLocalNotification(this MauiAppBuilder builder)
    {
        builder.Services.TryAddSingleton(LocalNotificationCenter.Current);
        return builder;
    }
}
