using System.Security.Cryptography;
using System.Text;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Domain.Enums;

namespace veldeRen.Infrastructure.Services;

public class HashService : IHashService
{
    /// <summary>
    /// Output is base64 of hash bytes followed by salt bytes. Without any salt a random 4 to 7 byte
    /// salt is used, because GetInt32's upper bound is exclusive, so repeated calls give different
    /// results.
    /// </summary>
    public string ComputeHash(string plainText, HashType hashAlgorithm, string salt = null,
        byte[] saltBytes = null)
    {
        // A salt string is converted from UTF-16 code units, 2 bytes per char, not UTF-8, so "ab"
        // gives 4 salt bytes.
        if (!string.IsNullOrEmpty(salt) && saltBytes == null) saltBytes = GetBytes(salt);

        // If no salt bytes are provided, generate random salt bytes.
        if (saltBytes == null)
        {
            const int minSaltSize = 4;
            const int maxSaltSize = 8;

            // Generate a random number for the size of the salt.
            var saltSize = RandomNumberGenerator.GetInt32(minSaltSize, maxSaltSize);

            // Generate the salt.
            saltBytes = new byte[saltSize];

            using RandomNumberGenerator rng = RandomNumberGenerator.Create();
            rng.GetBytes(saltBytes);
        }

        // Convert plain text into a byte array.
        var plainTextBytes = Encoding.UTF8.GetBytes(plainText);

        // Allocate array, which will hold plain text and salt.
        var plainTextWithSaltBytes = new byte[plainTextBytes.Length + saltBytes.Length];

        // Copy plain text bytes into resulting array.
        var index = 0;
        for (; index < plainTextBytes.Length; index++)
        {
            plainTextWithSaltBytes[index] = plainTextBytes[index];
        }

        // Append salt bytes to the resulting array.
        for (var i = 0; i < saltBytes.Length; i++)
        {
            plainTextWithSaltBytes[plainTextBytes.Length + i] = saltBytes[i];
        }

        // Because we support multiple hashing algorithms, we must define
        // hash object as a common (abstract) base class. We will specify the
        // actual hashing algorithm class later during object creation.
        using HashAlgorithm hash = hashAlgorithm switch
        {
            HashType.Sha256 => SHA256.Create(),
            HashType.Sha384 => SHA384.Create(),
            HashType.Sha512 => SHA512.Create(),

            // unknown or not specified
            _ => SHA256.Create()
        };

        // Compute hash value of our plain text with appended salt.
        var hashBytes = hash.ComputeHash(plainTextWithSaltBytes);

        // Create array which will hold hash and original salt bytes.
        var hashWithSaltBytes = new byte[hashBytes.Length +
                                         saltBytes.Length];

        // Copy hash bytes into resulting array.
        for (var i = 0; i < hashBytes.Length; i++)
        {
            hashWithSaltBytes[i] = hashBytes[i];
        }

        // Append salt bytes to the result.
        for (var i = 0; i < saltBytes.Length; i++)
        {
            hashWithSaltBytes[hashBytes.Length + i] = saltBytes[i];
        }

        // Convert result into a base64-encoded string.
        // Return the result.
        return Convert.ToBase64String(hashWithSaltBytes);
    }

    public bool VerifyHash(string plainText, HashType hashAlgorithm, string hashValue)
    {
        // Convert base64-encoded string into a byte array.
        var hashWithSaltBytes = Convert.FromBase64String(hashValue);

        // The digest length sets where the salt begins. An unknown type assumes 16 bytes, while
        // ComputeHash falls back to SHA256's 32 bytes, so such hashes never verify.
        var hashSizeInBits = hashAlgorithm switch
        {
            HashType.Sha256 => 256,
            HashType.Sha384 => 384,
            HashType.Sha512 => 512,
            _ => 128
        };

        var saltValueSizeInBytes = hashSizeInBits / 8;

        // Input shorter than the digest cannot hold a hash and is rejected. Invalid base64 throws
        // instead of returning false.
        if (hashWithSaltBytes.Length < saltValueSizeInBytes) return false;

        // Get salt bytes by extracting the bytes that follow the hash.
        var saltBytes = new byte[hashWithSaltBytes.Length -
                                 saltValueSizeInBytes];

        for (var i = 0; i < saltBytes.Length; i++)
        {
            saltBytes[i] = hashWithSaltBytes[saltValueSizeInBytes + i];
        }

        // Compute a new hash string.
        var expectedHashString = ComputeHash(plainText, hashAlgorithm, saltBytes: saltBytes);

        // If the computed hash matches the specified hash,
        // the plain text value must be correct.
        return hashValue == expectedHashString;
    }

    private static byte[] GetBytes(string str)
    {
        var bytes = new byte[str.Length * sizeof(char)];
        Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);

        return bytes;
    }
}
