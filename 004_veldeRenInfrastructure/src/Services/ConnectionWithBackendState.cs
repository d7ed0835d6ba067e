/*
 * Records, as a one-way flag, whether a backend connection was established; once confirmed it
 * stays true.
 */
using veldeRen.Application.Contracts.Infrastructure;

namespace veldeRen.Infrastructure.Services;

public class ConnectionWithBackendState : IConnectionWithBackendState
{
    public bool ConnectionWasEstablished { get; private set; }

    public void ConfirmConnectionWasEstablished() => ConnectionWasEstablished = true;
}
