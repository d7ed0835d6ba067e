/*
 * Declares hashing text with a chosen HashType and an optional salt, given as a string or as
 * bytes, plus verification against a hash value.
 */
using veldeRen.Domain.Enums;

namespace veldeRen.Application.Contracts.Infrastructure;

public interface IHashService
{
    string ComputeHash(
        string plainText,
        HashType hashAlgorithm,
        string salt = null,
        byte[] saltBytes = null);

    /// <summary>
    /// Verification takes no salt parameter.
    /// </summary>
    bool VerifyHash(string plainText, HashType hashAlgorithm, string hashValue);
}
