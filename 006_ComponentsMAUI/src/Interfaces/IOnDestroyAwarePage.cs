/*
 * Declares a parameterless OnDestroy hook that implementing types provide, returning nothing.
 */
namespace Components.MAUI.Interfaces;

public interface IOnDestroyAwarePage
{
    void OnDestroy();
}
