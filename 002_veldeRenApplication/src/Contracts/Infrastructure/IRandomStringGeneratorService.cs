/*
 * Declares a parameterless generator of random strings.
 */
namespace veldeRen.Application.Contracts.Infrastructure;

public interface IRandomStringGeneratorService
{
    string GetRandomString();
}
