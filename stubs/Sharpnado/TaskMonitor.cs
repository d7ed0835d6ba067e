// Stand-in for Sharpnado.Tasks.TaskMonitor: starts a task fire-and-forget and observes how it ends.
using System.Diagnostics;

namespace Sharpnado.Tasks
{
    public sealed class TaskMonitor
    {
        private TaskMonitor(Task task)
        {
            Task = task;
            task.ContinueWith(t => Debug.WriteLine($"TaskMonitor: task faulted: {t.Exception}"),
                TaskContinuationOptions.OnlyOnFaulted);
        }

        public Task Task { get; }
        public bool IsCompleted => Task.IsCompleted;
        public bool IsFaulted => Task.IsFaulted;
        public Exception? Exception => Task.Exception?.InnerException;

        /// <summary>Starts the task now; its failure is caught and logged, never thrown to the caller.</summary>
        public static TaskMonitor Create(Func<Task> task) => new(Task.Run(task));
    }
}
