// Stand-in for Prism.Navigation.NavigationException (Prism.Maui): why a navigation failed.
namespace Prism.Navigation;

public class NavigationException : Exception
{
    public NavigationException(string message, Exception innerException = null) : base(message, innerException)
    {
    }
}
