/*
 * Contract turning a DateTime into readable text relative to the current time.
 */
namespace veldeRen.Application.Contracts.Providers;

public interface IReadableDateProvider
{
    string GetReadableDateComparedWithNow(DateTime dateToUse);
}
