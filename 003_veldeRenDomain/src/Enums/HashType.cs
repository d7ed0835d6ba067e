/*
 * The three SHA-2 sizes that can be chosen: 256, 384 or 512 bits.
 */
namespace veldeRen.Domain.Enums;

public enum HashType
{
    Sha256,
    Sha384,
    Sha512
}
