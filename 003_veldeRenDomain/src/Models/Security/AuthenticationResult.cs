/*
 * Authentication outcome: a status, an error count, and an optional lock time that stays null
 * unless set.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Enums;

namespace veldeRen.Domain.Models.Security;

[ExcludeFromCodeCoverage]
public class AuthenticationResult
{
    public AuthenticationStatus AuthenticationStatus { get; set; }

    public int ErrorsCounter { get; set; }

    public DateTime? LockDateTime { get; set; }
}
