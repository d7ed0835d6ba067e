/*
 * Contract for building a token from a set of claims, signed with a private RSA key passed in as a
 * string.
 */
using System.Security.Claims;

namespace veldeRen.Application.Contracts.Infrastructure;

public interface ITokenService
{
    string CreateToken(IEnumerable<Claim> claims, string privateRsaKey);
}
