using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui.Controls;
using System.Collections.Generic;
using Microsoft.Maui.Graphics;

namespace Components.MAUI.Extensions;

/// <summary>
///     Class defines maui application extension methods.
/// </summary>
public static class ApplicationExtensions
{
    /// <summary>
    ///     Gets the current page navigation stack. The task is done based on page and modal stacks.
    /// </summary>
    /// <param name="application">Reference to MAUI application object.</param>
    /// <returns>List of <see cref="Page" /> objects, if both stack are empty, empty list is returned.</returns>
    public static IReadOnlyList<Page> GetPageStack([NotNull] this Application application)
    {
        List<Page> result = [];

        // For a NavigationPage root, modal pages are read from the navigation of its top page.
        if (application.MainPage is NavigationPage navigationPage)
        {
            result.AddRange(navigationPage.Navigation.NavigationStack);

            IReadOnlyList<Page>? modalStack = navigationPage.Navigation
                .NavigationStack?[^1]?
                .Navigation?
                .ModalStack;
            
            // Modal pages are appended after the navigation pages, so the last item is the topmost
            // page.
            if (modalStack != null)
                result.AddRange(modalStack);
            
            return result;
        }

        // With no main page, an empty list is returned.
        if (application.MainPage == null)
            return result;
        
        result.AddRange(application.MainPage.Navigation.NavigationStack);
        result.AddRange(application.MainPage.Navigation.ModalStack);

        return result;
    }

    /// <summary>
    ///     Gets the current page. The task is done based on page or modal stacks.
    /// </summary>
    /// <param name="application">Reference to MAUI application object.</param>
    /// <returns>Current shown page.</returns>
    public static Page GetCurrentPage([NotNull] this Application application)
    {
        if (application.MainPage is NavigationPage navigationPage)
        {
            // The topmost modal page, if any, takes precedence over the navigation page's current
            // page.
            Page? modalPage = navigationPage.CurrentPage?.Navigation.ModalStack.ToList().LastOrDefault();

            return modalPage ?? navigationPage.CurrentPage!;
        }

        Page? modalStackPage = application.MainPage?.Navigation?.ModalStack?.ToList().LastOrDefault();

        return modalStackPage ?? application.MainPage!;
    }
    
    /// <summary>
    ///     Gets the color from application resources.
    /// </summary>
    /// <param name="application">Self object.</param>
    /// <param name="name">Color name.</param>
    /// <returns>Color object.</returns>
    public static Color GetColorFromResources([NotNull] this Application application, string name)
    {
        // A missing key, or a resource that is not a Color, gives null.
        application.Resources.TryGetValue(name, out object? resource);
        
        return (resource as Color)!;
    }
}
