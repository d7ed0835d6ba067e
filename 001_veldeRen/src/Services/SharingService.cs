/*
 * Passes the given text to the platform share dialog and awaits it.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts;

namespace veldeRen.Services;

[ExcludeFromCodeCoverage]
public class SharingService : ISharingService
{
    public async Task ShareAsync(string text)
    {
        await Share.RequestAsync(text);
    }
}
