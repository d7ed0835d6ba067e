/*
 * Exposes Task.Delay through ITimeDelay, waiting the given number of milliseconds.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts.Helpers;

namespace veldeRen.Infrastructure.Helpers;

[ExcludeFromCodeCoverage]
public class TimeDelay : ITimeDelay
{
    public Task Delay(int milliseconds) => Task.Delay(milliseconds);
}
