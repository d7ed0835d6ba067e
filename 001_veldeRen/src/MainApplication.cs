/*
 * Android entry point that builds the MAUI app through MauiProgram, logging any startup failure.
 */
using System.Diagnostics.CodeAnalysis;
using Android.App;
using Android.Runtime;
using veldeRen.Application.Contracts.Infrastructure;
using Prism.Ioc;

namespace veldeRen;

[ExcludeFromCodeCoverage]
[global::Android.App.Application]
public class MainApplication(nint handle, JniHandleOwnership ownership) : MauiApplication(handle, ownership)
{
    protected override MauiApp CreateMauiApp()
    {
        try
        {
            return MauiProgram.CreateMauiApp();
        }
        catch (Exception ex)
        {
            // On failure the exception is logged, if the logging service resolves, and null is
            // returned in place of a MauiApp.
            ContainerLocator.Container.Resolve<ILoggingService>()?.LogError(ex, "Error creating MauiApp");
            return null;
        }
    }
}
