/*
 * Contract for dispatching an action to the main thread, either awaitable or not.
 */
namespace veldeRen.Common.Interfaces
{
    public interface IMainThread
    {
        Task InvokeAsync(Action action);
        void Invoke(Action action);
    }
}
