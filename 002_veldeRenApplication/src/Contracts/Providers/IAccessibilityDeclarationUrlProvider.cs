/*
 * Contract that returns the accessibility declaration address as a string.
 */
namespace veldeRen.Application.Contracts.Providers;

public interface IAccessibilityDeclarationUrlProvider
{
    string GetUrl();
}
