/*
 * Bindable object with a single Active flag; setting it always raises PropertyChanged, even if the
 * value is unchanged.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Model.Common.AppInfo
{
    [ExcludeFromCodeCoverage]
    public class AppInfoStep : BindableObject
    {
        private bool _active;

        public bool Active
        {
            get => _active;
            set
            {
                _active = value;
                OnPropertyChanged(nameof(Active));
            }
        }
    }
}
