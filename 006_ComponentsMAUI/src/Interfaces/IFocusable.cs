/*
 * Declares a single parameterless Focus method for implementing types to provide.
 */
namespace Components.MAUI.Interfaces;

public interface IFocusable
{
    void Focus();
}
