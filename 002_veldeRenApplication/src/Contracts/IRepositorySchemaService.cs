/*
 * Reports the repository schema version as an unsigned 64-bit number.
 */
namespace veldeRen.Application.Contracts;

public interface IRepositorySchemaService
{
    ulong GetVersion();
}
