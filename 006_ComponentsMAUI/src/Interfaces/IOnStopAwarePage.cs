/*
 * Declares a parameterless OnStop hook that implementing types provide, returning nothing.
 */
namespace Components.MAUI.Interfaces;

public interface IOnStopAwarePage
{
    void OnStop();
}
