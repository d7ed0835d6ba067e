/*
 * Looks up notification history records by their API message id and marks them confirmed, reading
 * and writing through the Database member inherited from the repository base.
 */
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Persistence;
using veldeRen.Domain.Entities;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Infrastructure.Repositories
{
    [ExcludeFromCodeCoverage]
    public class NotificationHistoryRepository : RepositoryBase<NotificationHistory>, INotificationHistoryRepository
    {
        

        public NotificationHistoryRepository(IRepositorySchemaService repositorySchemaService, IRepositoryEncryptionService databaseEncryptionKeyService) : base(repositorySchemaService, databaseEncryptionKeyService) { }

        /// <summary>
        /// Returns the first record whose ApiMessageId matches, or null when none does.
        /// </summary>
        public NotificationHistory GetByApiMessageId(string apiMessageId) => Database.All<NotificationHistory>().FirstOrDefault(x => x.ApiMessageId == apiMessageId);

        public async Task ConfirmAsync(string apiMessageId)
        {
            using (var transaction = await Database.BeginWriteAsync())
            {
                var existingItem = Database.All<NotificationHistory>().FirstOrDefault(x => x.ApiMessageId == apiMessageId);
                // An unknown id changes nothing, but the transaction is still committed.
                if (existingItem != null)
                {
                    existingItem.Confirmed = true;
                }
                // The Confirmed change made above is saved only when this commit completes.
                await transaction.CommitAsync().ConfigureAwait(true);
            }
        }
    }

}
