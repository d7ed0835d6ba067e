/*
 * Copies text to the clipboard, with an optional nullable flag that defaults to false.
 */
namespace veldeRen.Application.Contracts;

public interface IClipboardService
{
    Task CopyToClipboardAsync(string text, bool? withInfo = false);
}
