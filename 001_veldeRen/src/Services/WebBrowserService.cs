/*
 * Opens a URL in a browser through the wrapper's network-required execution. Any exception from
 * the wrapper or the browser is caught and dropped, so callers get no signal that the page failed
 * to open.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts;
using Wrapper = veldeRen.Application.Contracts.Wrappers.IExecutionWrapper;

namespace veldeRen.Services;

[ExcludeFromCodeCoverage]
public class WebBrowserService(Wrapper executionWrapper) : IWebBrowserService
{
    public async Task OpenPageAsync(string url, bool external = false)
    {
        try
        {
            await executionWrapper.ExecuteWithNetworkRequiredAsync(
                async () =>
                {
                    // External launches a separate browser app, while SystemPreferred lets the
                    // platform pick, such as an in-app browser tab.
                    if (external)
                    {
                        await Browser.OpenAsync(url, BrowserLaunchMode.External);
                    }
                    else
                    {
                        await Browser.OpenAsync(url, BrowserLaunchMode.SystemPreferred);
                    }
                });
        }
        catch
        {
            // ignored
        }
    }
}
