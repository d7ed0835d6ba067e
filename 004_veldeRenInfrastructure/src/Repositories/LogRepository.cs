/*
 * Exposes Log entities through the shared repository base and adds no members of its own.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Persistence;
using veldeRen.Domain.Entities;

namespace veldeRen.Infrastructure.Repositories
{
    [ExcludeFromCodeCoverage]
    public class LogRepository : RepositoryBase<Log>, ILogRepository
    {

        /// <summary>
        /// Both services are passed unchanged to the base constructor.
        /// </summary>
        public LogRepository(IRepositorySchemaService repositorySchemaService, IRepositoryEncryptionService databaseEncryptionKeyService) : base(repositorySchemaService, databaseEncryptionKeyService) { }

    }

}
