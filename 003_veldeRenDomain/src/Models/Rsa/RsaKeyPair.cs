/*
 * Holds an RSA public key and private key as strings, plus a Base64-encoded form of the public
 * key.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Rsa;

[ExcludeFromCodeCoverage]
public class RsaKeyPair
{
    public string PublicKey { get; set; }

    public string PrivateKey { get; set; }

    public string PublicKeyBase64Encoded { get; set; }
}
