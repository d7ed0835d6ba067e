/*
 * Copies text to the system clipboard and, when asked, shows a snackbar confirming the copy. Each
 * step has its own try block. A failed copy is logged and skips the snackbar, and a snackbar
 * failure is logged without undoing the copy.
 */
using CommunityToolkit.Maui.Alerts;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Infrastructure;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using System.Diagnostics.CodeAnalysis;
using veldeRen.Resources.Localization;

namespace veldeRen.Services;

[ExcludeFromCodeCoverage]
public class ClipboardService : IClipboardService
{
    private ILoggingService _loggingService;

    public ClipboardService(ILoggingService loggingService)
    {
        _loggingService = loggingService;
    }

    public async Task CopyToClipboardAsync(string text, bool? withInfo = false)
    {
        try
        {
            await Clipboard.SetTextAsync(text);
        }
        catch (Exception ex)
        {
            // The logging call is not awaited, so the method returns without waiting for the log
            // write.
            _loggingService?.LogErrorAsync(ex, "Failed to copy text to clipboard");
            return;
        }

        try
        {
            // A null withInfo is treated the same as false.
            if (withInfo.HasValue && withInfo.Value)
            {
                await Microsoft.Maui.Controls.Application.Current.MainPage.DisplaySnackbar($"{text} {Localization.CopiedToClipboardInfo}.", null, "OK");
            }
        }
        catch (Exception ex)
        {
            _loggingService?.LogErrorAsync(ex, "Could not display snackbar with text copied to clipboard");
            return;
        }
    }
}
