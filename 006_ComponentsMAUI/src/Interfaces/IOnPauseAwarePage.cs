/*
 * Declares a parameterless OnPause hook that implementing types provide, returning nothing.
 */
namespace Components.MAUI.Interfaces;

public interface IOnPauseAwarePage
{
    void OnPause();
}
