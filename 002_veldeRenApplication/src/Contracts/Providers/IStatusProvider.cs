/*
 * Contract returning the current backend status result synchronously.
 */
using veldeRen.Domain.Models.Backend.Status;

namespace veldeRen.Application.Contracts.Providers;

public interface IStatusProvider
{
    StatusResult GetStatus();
}
