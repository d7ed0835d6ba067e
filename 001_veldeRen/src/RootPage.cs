namespace veldeRen;

/// <summary>
/// The page registered for navigation as the app's root.
/// </summary>
public class RootPage : ContentPage
{
}
