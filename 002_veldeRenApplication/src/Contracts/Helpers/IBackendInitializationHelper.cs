/*
 * Declares one cancellable, asynchronous backend-initialization step that takes a navigation path.
 */
using System.Threading;
using System.Threading.Tasks;

namespace veldeRen.Application.Contracts.Helpers;

public interface IBackendInitializationHelper
{
    Task PerformBackendInitializationAsync(string navigationPath, CancellationToken cancellationToken);
}
