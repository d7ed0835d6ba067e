/*
 * Builds Prism navigation parameters from key/value pairs. The ValueIs extension supplies those
 * pairs, so a call reads as BuildParameters("id".ValueIs(5), "name".ValueIs(x)).
 */
using System.Diagnostics.CodeAnalysis;
using Prism.Navigation;

namespace veldeRen.Helpers;

[ExcludeFromCodeCoverage]
public static class NavigationParametersHelper
{
    public static NavigationParameters BuildParameters(params KeyValuePair<string, object>[] parameters)
    {
        var navigationParameters = new NavigationParameters();
        
        // An explicit null array, and equally an empty call, yield an empty parameter set.
        if (parameters is null)
        {
            return navigationParameters;
        }

        foreach (var parameter in parameters)
        {
            navigationParameters.Add(parameter.Key, parameter.Value);
        }

        return navigationParameters;
    }

    /// <summary>
    /// Pairs a string key with any value. For example, "id".ValueIs(5) gives the pair ("id", 5).
    /// </summary>
    public static KeyValuePair<string, object> ValueIs(this string key, object value) =>
        new KeyValuePair<string, object>(key, value);
}
