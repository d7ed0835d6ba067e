/*
 * Adds and removes the toolkit's icon tint behavior on an image. SetTint goes through ClearTint
 * first, so a tint set earlier by SetTint is replaced rather than stacked.
 */
using CommunityToolkit.Maui.Behaviors;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using System.Diagnostics.CodeAnalysis;

namespace Components.MAUI.Extensions;

/// <summary>
/// Class defines <see cref="Image"/> extension methods.
/// </summary>
public static class ImageExtensions
{
    public static void SetTint(this Image image, Color color)
    {
        // Removing first keeps repeated SetTint calls from leaving several tint behaviors
        // attached.
        image.ClearTint();
        image.Behaviors.Add(new IconTintColorBehavior {TintColor = color});
    }
    
    /// <summary>
    ///     Clears <see cref="IconTintColorBehavior" />.
    /// </summary>
    /// <param name="image">Self object.</param>
    public static void ClearTint([NotNull] this Image image)
    {
        // Matching is by the simple type name string, so any behavior class with that name
        // matches, whatever its namespace.
        IEnumerable<Behavior> behaviors = image
            .Behaviors.Where(b =>
                b.GetType().Name == "IconTintColorBehavior");
        
        List<Behavior> behaviorsList = behaviors.ToList();
        if (behaviorsList.Count == 0)
            return;
        
        // Only the first matching behavior is removed per call.
        image.Behaviors.Remove(behaviorsList.FirstOrDefault()!);
    }
}
