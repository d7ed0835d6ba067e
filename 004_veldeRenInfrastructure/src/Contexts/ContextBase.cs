using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace veldeRen.Infrastructure.Contexts;

/// <summary>
/// Base of the contexts: raises PropertyChanged for the named property.
/// </summary>
public abstract class ContextBase : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;

    protected void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
}
