/*
 * Declares a parameterless OnStart hook that implementing types provide, returning nothing.
 */
namespace Components.MAUI.Interfaces;

public interface IOnStartAwarePage
{
    void OnStart();
}
