/*
 * Declares a parameterless OnCreate hook that implementing types provide, returning nothing.
 */
namespace Components.MAUI.Interfaces;

public interface IOnCreateAwarePage
{
    void OnCreate();
}
