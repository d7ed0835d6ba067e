using System.Threading.Tasks;
using Components.MAUI.Enums;
using Components.MAUI.Interfaces;

namespace Components.MAUI.Services;

/// <summary>
/// Asks the store for its in-app review prompt. No store review API is reachable from this library, so whether
/// the prompt was shown stays unknown.
/// </summary>
public class StoreReviewService : IStoreReviewService
{
    public Task<ReviewSystemModalStatus> RequestReviewAsync() => Task.FromResult(ReviewSystemModalStatus.Unknown);
}
