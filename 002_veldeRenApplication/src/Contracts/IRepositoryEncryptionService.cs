/*
 * Supplies the byte array used as the repository encryption key.
 */
namespace veldeRen.Application.Contracts;

public interface IRepositoryEncryptionService
{
    byte[] GetEncryptionKey();
}
