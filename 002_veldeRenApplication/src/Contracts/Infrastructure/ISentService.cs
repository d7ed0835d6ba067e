/*
 * Contract for sent operations: activate a batch of sent items under one plate number, deactivate
 * or cancel a single item, and attempt to store a location.
 */
using veldeRen.Domain.Models.Location;
using veldeRen.Domain.Models.RideConfiguration;

namespace veldeRen.Application.Contracts.Infrastructure;

public interface ISentService
{
    Task ActivateSentAsync(IList<SentItem> sentItems, string plateNumber);

    Task DeactivateSentAsync(SentItem sentItem);

    Task CancelSentAsync(SentItem sentItem);

    Task TryStoreLocationAsync(VeldeRenLocation location);
}
