using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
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
            // 64 random characters become the key and are saved, so
            // later calls return the same 64 bytes.
            byte[] randomBytes = new byte[48];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(randomBytes);
            }
            string realmKey = Convert.ToBase64String(randomBytes);
            _settings.RealmKey = realmKey;
            bytes = Encoding.ASCII.GetBytes(realmKey);
        }

        return bytes;
    }
}
