namespace Components.MAUI.Extensions;

public static class BehaviorExtensions
{
    /// <summary>
    /// Detaches every behavior of type <typeparamref name="T"/> from the element.
    /// </summary>
    public static void RemoveBehavior<T>(this VisualElement element) where T : Behavior
    {
        foreach (var behavior in element.Behaviors.OfType<T>().ToList())
        {
            element.Behaviors.Remove(behavior);
        }
    }
}
