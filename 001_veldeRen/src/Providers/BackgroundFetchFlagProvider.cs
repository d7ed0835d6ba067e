/*
 * Answers the background-fetch question with a constant: IsBackgroundFetchOn always returns true,
 * whatever the device state.
 */
using veldeRen.Application.Contracts.Providers;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Providers;

[ExcludeFromCodeCoverage]
public class BackgroundFetchFlagProvider : IBackgroundFetchFlagProvider
{
    public bool IsBackgroundFetchOn()
    {
        return true;
    }
}
