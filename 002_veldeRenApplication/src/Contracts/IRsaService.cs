/*
 * Declares getting an RsaKeyPair, and migrating one from an apiKeys string.
 */
using veldeRen.Domain.Models.Rsa;

namespace veldeRen.Application.Contracts;

public interface IRsaService
{
    RsaKeyPair GetRsaKeyPair();

    RsaKeyPair MigrateRsaKeyPair(string apiKeys);
}
