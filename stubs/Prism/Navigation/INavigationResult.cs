// Stand-in for Prism.Navigation.INavigationResult / NavigationResult (Prism.Core): how a navigation ended.
namespace Prism.Navigation;

public interface INavigationResult
{
    bool Success { get; }

    Exception Exception { get; }
}

internal sealed class NavigationResult : INavigationResult
{
    public static readonly NavigationResult Succeeded = new(null);

    public NavigationResult(Exception exception) => Exception = exception;

    public bool Success => Exception is null;

    public Exception Exception { get; }
}
