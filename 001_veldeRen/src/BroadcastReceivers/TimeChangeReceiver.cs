/*
 * Restarts the app's scheduled jobs when the system clock or time zone changes. The jobs service
 * is resolved from the Prism container on the first broadcast and kept for later ones. If
 * resolution fails, the container's errors are joined one per line, logged, and the exception is
 * rethrown.
 */
using System.Diagnostics.CodeAnalysis;
using Android.App;
using Android.Content;
using veldeRen.Application.Contracts.Infrastructure;
using Prism.Ioc;
using StringBuilder = System.Text.StringBuilder;

namespace veldeRen.BroadcastReceivers;

[ExcludeFromCodeCoverage(Justification = "Not real unit testable - Android native code")]
[BroadcastReceiver(Enabled = true, Exported = false)]
[IntentFilter(["android.intent.action.TIME_SET", "android.intent.action.TIMEZONE_CHANGED"])]
public class TimeChangeReceiver : BroadcastReceiver
{
    private IJobsService? _jobsService;
    private ILoggingService? _loggingService;

    public override void OnReceive(Context? context, Intent? intent)
    {
        try
        {
            // The ??= stores the resolved service, so each receiver instance resolves it only
            // once. A failed resolution leaves the field null, and the next broadcast tries again.
            _jobsService ??= IContainerProviderExtensions.Resolve<IJobsService>(Prism.Ioc.ContainerLocator.Current);
        
            _jobsService.RestartJobsAsync();
        }
        catch (ContainerResolutionException ex)
        {
            _loggingService ??= IContainerProviderExtensions.Resolve<ILoggingService>(Prism.Ioc.ContainerLocator.Current);
            
            var errorCollection = ex.GetErrors();
            
            var sb = new StringBuilder();
            
            foreach (var error in errorCollection)
            {
                sb.AppendLine($"{error.Key}: {error.Value}");
            }
            
            _loggingService.LogErrorAsync(ex, $"{sb}");
            
            // The resolution failure still leaves OnReceive after it has been logged. Only
            // ContainerResolutionException is caught here.
            throw;
        }
    }
}
