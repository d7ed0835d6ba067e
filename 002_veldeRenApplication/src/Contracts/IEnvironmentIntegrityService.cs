/*
 * Checks environment integrity, with the simplified check as the default, and handles a given
 * break type.
 */
using veldeRen.Domain.Enums;


namespace veldeRen.Application.Contracts;

public interface IEnvironmentIntegrityService
{
    Task<bool> IsIntegrityViolatedAsync(bool simplifiedCheck = true);
    Task HandleEnvironmentIntegrityBreakAsync(EnvironmentIntegrityBreakType breakType);
}
