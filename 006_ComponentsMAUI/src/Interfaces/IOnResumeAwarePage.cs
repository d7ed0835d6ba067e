/*
 * Declares a parameterless OnResume hook that implementing types provide, returning nothing.
 */
namespace Components.MAUI.Interfaces;

public interface IOnResumeAwarePage
{
    void OnResume();
}
