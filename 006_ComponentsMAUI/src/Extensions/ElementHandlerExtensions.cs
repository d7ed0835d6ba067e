using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using System.Diagnostics.CodeAnalysis;

namespace Components.MAUI.Extensions;

/// <summary>
/// Defines extension methods for <see cref="IElementHandler"/> to simplify
/// accessing the <see cref="IServiceProvider"/> and resolving required services.
/// </summary>
public static class ElementHandlerExtensions
{
    /// <summary>
    /// Returns the <see cref="IServiceProvider"/> associated with the specified handler.
    /// </summary>
    /// <param name="handler">The element handler from which to retrieve the service provider.</param>
    /// <returns>The <see cref="IServiceProvider"/> associated with the handler's MAUI context.</returns>
    /// <exception cref="InvalidOperationException">
    /// Thrown if the handler's MAUI context is null, meaning the context was not set by the host.
    /// </exception>
    public static IServiceProvider GetServiceProvider([NotNull] this IElementHandler handler)
    {
        // A handler without a MauiContext throws here instead of returning null.
        IMauiContext? mauiContext = handler.MauiContext ??
                                    throw new InvalidOperationException(
                                        "Unable to find the context. The MauiContext property should have been set by the host.");

        return mauiContext.Services;
    }

    /// <summary>
    /// Gets a required service of the specified type from the service provider of the handler.
    /// </summary>
    /// <typeparam name="T">Type of the service to retrieve.</typeparam>
    /// <param name="handler">The element handler to retrieve the service from.</param>
    /// <returns>The requested service of type <typeparamref name="T"/>.</returns>
    /// <exception cref="InvalidOperationException">
    /// Thrown if the handler's MAUI context is null or the requested service is not registered.
    /// </exception>
    public static T GetRequiredService<T>(this IElementHandler handler)
    {
        IServiceProvider services = handler.GetServiceProvider();

        // Throws InvalidOperationException when no service of type T is registered.
        return services.GetRequiredService<T>();
    }
}
