// Stand-in for Mopups.Hosting.AppHostBuilderExtensions: the MauiAppBuilder hook ConfigureMopups.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Mopups.Interfaces;
using Mopups.Services;

namespace Mopups.Hosting;

public static class AppHostBuilderExtensions
{
    /// <summary>Makes the popup stack available to the app's services.</summary>
    public static MauiAppBuilder ConfigureMopups(this MauiAppBuilder builder)
    {
        builder.Services.TryAddSingleton(MopupService.Instance);
        return builder;
    }
}
