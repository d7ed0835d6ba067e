using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using System.Text;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Domain.Models.Rsa;

namespace veldeRen.Services;

/// <summary>
/// Creates the device's RSA key pair as PEM text (public key X.509, private key PKCS#8).
/// </summary>
[ExcludeFromCodeCoverage]
public class RsaService : IRsaService
{
    private const int KeySize = 2048;
    private readonly ISerializationProvider _serializationProvider;

    public RsaService(ISerializationProvider serializationProvider)
    {
        _serializationProvider = serializationProvider;
    }

    /// <summary>
    /// Every call makes a new pair; callers store the one they use.
    /// </summary>
    public RsaKeyPair GetRsaKeyPair()
    {
        using RSA rsa = RSA.Create(KeySize);
        string publicKey = rsa.ExportSubjectPublicKeyInfoPem();

        return new RsaKeyPair
        {
            PublicKey = publicKey,
            PrivateKey = rsa.ExportPkcs8PrivateKeyPem(),
            PublicKeyBase64Encoded = Convert.ToBase64String(Encoding.UTF8.GetBytes(publicKey))
        };
    }

    public RsaKeyPair MigrateRsaKeyPair(string apiKeys) => _serializationProvider.Deserialize<RsaKeyPair>(apiKeys);
}
