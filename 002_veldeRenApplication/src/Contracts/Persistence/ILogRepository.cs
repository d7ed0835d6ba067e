using veldeRen.Domain.Entities;

namespace veldeRen.Application.Contracts.Persistence;

/// <summary>
/// Log entries need no members beyond the common repository ones.
/// </summary>
public interface ILogRepository : IAsyncRepository<Log>
{
}
