using System.Diagnostics.CodeAnalysis;
using System.Text;
using veldeRen.Application.Contracts;

namespace veldeRen.Services;

[ExcludeFromCodeCoverage]
public class RepositoryEncryptionService : IRepositoryEncryptionService
{
    private readonly ISettings _settings;
    private readonly IRsaService _rsaService;

    /// <summary>
    ///     Initializes a new instance of the <see cref="RepositoryEncryptionService" /> class.
    /// </summary>
    /// <param name="settings">The application settings, located in a secure store.</param>
    /// <param name="rsaService">A service that handles RSA encryption and decryption operations.</param>
    public RepositoryEncryptionService(ISettings settings, IRsaService rsaService)
    {
        _settings = settings;
        _rsaService = rsaService;
    }

    public byte[] GetEncryptionKey()
    {
        // An empty stored key means no key has been created yet.
        byte[] bytes = Encoding.ASCII.GetBytes(_settings.RealmKey);

        if (bytes.Length == 0)
        {
            // The first 64 characters of the public key text become the key and are saved, so
            // later calls return the same 64 bytes.
            string realmKey = _rsaService.GetRsaKeyPair().PublicKeyBase64Encoded.Substring(0, 64);
            _settings.RealmKey = realmKey;
            bytes = Encoding.ASCII.GetBytes(realmKey);
        }

        return bytes;
    }
}
