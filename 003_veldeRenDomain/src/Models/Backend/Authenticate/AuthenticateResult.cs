/*
 * Authentication response that holds only the access token string.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Backend.Authenticate;

[ExcludeFromCodeCoverage]
public class AuthenticateResult
{
    public string AccessToken { get; set; }
}
