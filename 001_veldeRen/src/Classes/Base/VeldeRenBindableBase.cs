using System.Threading.Tasks;
using Prism.Mvvm;
using Prism.Navigation;

namespace veldeRen.Classes.Base
{
    /// <summary>
    /// Base view model of the app's pages: Prism's navigation callbacks as overridable members,
    /// plus the loading and initial-state flags the pages bind to.
    /// </summary>
    public class VeldeRenBindableBase : BindableBase, IInitialize, IInitializeAsync, INavigationAware, IDestructible
    {
        private bool _isLoading;

        /// <summary>
        /// The name the page of this view model is registered under, when it differs from the page
        /// type name.
        /// </summary>
        public static string NavigationId => null;

        public virtual string NavigationIdentifier => null;

        /// <summary>
        /// Set by the base InitializeAsync, which derived view models call after their own set-up.
        /// </summary>
        public bool IsInitialized { get; private set; }

        /// <summary>
        /// Set by derived view models when the user changed something after initialization.
        /// </summary>
        public bool InitialStateChanged { get; set; }

        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        public virtual void Initialize(INavigationParameters parameters)
        {
        }

        public virtual Task InitializeAsync(INavigationParameters parameters)
        {
            IsInitialized = true;
            return Task.CompletedTask;
        }

        public virtual void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public virtual void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        public virtual void Destroy()
        {
        }
    }
}
