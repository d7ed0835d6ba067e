// Stand-in for Prism.Commands.DelegateCommand and DelegateCommand<T> (Prism.Core).
namespace Prism.Commands;

public class DelegateCommand : DelegateCommandBase
{
    private readonly Action _executeMethod;
    private readonly Func<bool> _canExecuteMethod;

    public DelegateCommand(Action executeMethod) : this(executeMethod, () => true)
    {
    }

    public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
    {
        ArgumentNullException.ThrowIfNull(executeMethod);
        ArgumentNullException.ThrowIfNull(canExecuteMethod);

        _executeMethod = executeMethod;
        _canExecuteMethod = canExecuteMethod;
    }

    /// <summary>Runs the delegate directly (the ICommand path goes through Execute(object)).</summary>
    public void Execute() => _executeMethod();

    protected override void Execute(object parameter) => Execute();

    /// <summary>
    /// Prism also has a public CanExecute(), which this stub doesn't.
    /// </summary>
    protected override bool CanExecute(object parameter) => _canExecuteMethod();
}

public class DelegateCommand<T> : DelegateCommandBase
{
    private readonly Action<T> _executeMethod;
    private readonly Func<T, bool> _canExecuteMethod;

    public DelegateCommand(Action<T> executeMethod) : this(executeMethod, _ => true)
    {
    }

    public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
    {
        // Any T is accepted here, and a null parameter becomes default. Prism throws
        // InvalidCastException for a T that is a non-nullable value type.
        ArgumentNullException.ThrowIfNull(executeMethod);
        ArgumentNullException.ThrowIfNull(canExecuteMethod);

        _executeMethod = executeMethod;
        _canExecuteMethod = canExecuteMethod;
    }

    public void Execute(T parameter) => _executeMethod(parameter);

    protected override void Execute(object parameter) => Execute(parameter is null ? default : (T)parameter);

    protected override bool CanExecute(object parameter) => _canExecuteMethod(parameter is null ? default : (T)parameter);
}
