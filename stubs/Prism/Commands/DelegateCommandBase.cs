// Stand-in for Prism.Commands.DelegateCommandBase (Prism.Core): the ICommand side of DelegateCommand.
using System.Windows.Input;

namespace Prism.Commands;

public abstract class DelegateCommandBase : ICommand
{
    private readonly SynchronizationContext _synchronizationContext = SynchronizationContext.Current;

    public event EventHandler CanExecuteChanged;

    /// <summary>Tells bound controls to ask CanExecute again (on the thread that made the command, when it had a context).</summary>
    public void RaiseCanExecuteChanged()
    {
        var handler = CanExecuteChanged;

        if (handler is null)
        {
            return;
        }

        if (_synchronizationContext is not null && _synchronizationContext != SynchronizationContext.Current)
        {
            _synchronizationContext.Post(_ => handler(this, EventArgs.Empty), null);
        }
        else
        {
            handler(this, EventArgs.Empty);
        }
    }

    protected abstract void Execute(object parameter);

    protected abstract bool CanExecute(object parameter);

    void ICommand.Execute(object parameter) => Execute(parameter);

    bool ICommand.CanExecute(object parameter) => CanExecute(parameter);
}
