/*
 * Builds an RS256-signed JWT whose payload maps each claim type to its string value, signed with
 * an RSA private key given as PEM text. Text containing the "BEGIN RSA PRIVATE KEY" header is read
 * as a key pair. Any other text goes to a second path, which expects the PEM reader to return RSA
 * private key parameters directly. Both paths convert the key to .NET RSA parameters and sign with
 * the jose library.
 */
using System.Security.Claims;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;

using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Domain.Exceptions;

using Jose;

using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;

namespace veldeRen.Infrastructure.Services;

public class TokenService : ITokenService
{
    /// <summary>
    /// Repeated claim types make ToDictionary throw an ArgumentException, so each claim type may
    /// appear only once.
    /// </summary>
    public string CreateToken(IEnumerable<Claim> claims, [NotNull] string privateRsaKey)
    {
        // check if it is not android device
        if (!privateRsaKey.Contains("BEGIN RSA PRIVATE KEY", StringComparison.Ordinal))
        {
            return CreateAndroidToken(claims, privateRsaKey);
        }

        RSAParameters rsaParameters;
        using (var reader = new StringReader(privateRsaKey))
        {
            var pemReader = new PemReader(reader);

            // For this header the PEM reader is expected to return a key pair. Any other object
            // becomes null here and raises RsaKeysException.
            var keyPair = pemReader.ReadObject() as Org.BouncyCastle.Crypto.AsymmetricCipherKeyPair;
            if (keyPair is null)
            {
                throw new RsaKeysException("Could not read RSA private key");
            }

            var privateKeyParams = keyPair.Private as RsaPrivateCrtKeyParameters;

            rsaParameters = DotNetUtilities.ToRSAParameters(privateKeyParams);
        }

        using var cryptoProvider = new RSACryptoServiceProvider(2048);
        cryptoProvider.ImportParameters(rsaParameters);

        var payload = claims.ToDictionary(k => k.Type, v => (object)v.Value);

        return JWT.Encode(payload, cryptoProvider, JwsAlgorithm.RS256);
    }

    private static string CreateAndroidToken(IEnumerable<Claim> claims, string privateRsaKey)
    {
        RSAParameters rsaParameters;
        using (var reader = new StringReader(privateRsaKey))
        {
            var pemReader = new PemReader(reader);

            // The direct cast throws InvalidCastException when the PEM object is not RSA private
            // key parameters, for example when the reader returns a key pair.
            var keyPair = (RsaPrivateCrtKeyParameters)pemReader.ReadObject();

            rsaParameters = DotNetUtilities.ToRSAParameters(keyPair);
        }
        
        var payload = claims.ToDictionary(claim => claim.Type, claim => (object)claim.Value);
        using var cryptoProvider = new RSACryptoServiceProvider(2048);
        cryptoProvider.ImportParameters(rsaParameters);

        
        return JWT.Encode(payload, cryptoProvider, JwsAlgorithm.RS256);
    }
}
