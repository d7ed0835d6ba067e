/*
 * Declares a flag that records that a backend connection was established. The interface offers no
 * way to clear it.
 */
namespace veldeRen.Application.Contracts.Infrastructure;

public interface IConnectionWithBackendState
{
    bool ConnectionWasEstablished { get; }

    void ConfirmConnectionWasEstablished();
}
