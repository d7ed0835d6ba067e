/*
 * Contract for creating a business-number notification and raising the matching event.
 */
namespace veldeRen.Infrastructure.EventHandlers;

public interface IBusinessNumberRegisteredEventHandler
{
    event EventHandler<string> BusinessNumberRegisteredEvent;

    void Invoke(string businessNumber);
}
