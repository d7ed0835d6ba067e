/*
 * Builds every page's root as a two-layer grid, with a body host underneath and a semi-transparent
 * loader overlay on top. Derived pages put their content in through the protected Body property
 * and not through Content, so the overlay is never replaced. NoNetworkInfoVisible is only stored
 * here, and derived pages bind it to their own layout.
 */
using Components.MAUI;

namespace veldeRen.Classes.Base
{
    /// <summary>
    /// Base of the app's pages: hosts the page body under a loader overlay shown while
    /// LoaderVisible is set.
    /// </summary>
    public class VeldeRenPageBase : CustomContentPage
    {
        public static readonly BindableProperty LoaderVisibleProperty =
            BindableProperty.Create(nameof(LoaderVisible), typeof(bool), typeof(VeldeRenPageBase), false);

        /// <summary>
        /// Lets a page show the offline notice of its layout.
        /// </summary>
        public static readonly BindableProperty NoNetworkInfoVisibleProperty =
            BindableProperty.Create(nameof(NoNetworkInfoVisible), typeof(bool), typeof(VeldeRenPageBase), false);

        /// <summary>
        /// Holds whatever a derived page assigns to Body. It is the first child of the root grid,
        /// so it sits beneath the loader.
        /// </summary>
        private readonly ContentView _bodyHost = new();

        public VeldeRenPageBase()
        {
            var loader = new Grid
            {
                BackgroundColor = Color.FromArgb("#80000000"),
                Children =
                {
                    new global::Components.MAUI.ActivityIndicator
                    {
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        IndicatorText = global::veldeRen.Resources.Localization.Localization.Loading
                    }
                }
            };
            // The binding's source is the page itself, not its BindingContext, so the overlay is
            // visible exactly while LoaderVisible is true.
            loader.SetBinding(IsVisibleProperty, new Binding(nameof(LoaderVisible), source: this));

            // Later children in a grid draw on top, so adding the loader after the body host lets
            // it cover the body when visible.
            Content = new Grid { Children = { _bodyHost, loader } };
        }

        public bool LoaderVisible
        {
            get => (bool)GetValue(LoaderVisibleProperty);
            set => SetValue(LoaderVisibleProperty, value);
        }

        public bool NoNetworkInfoVisible
        {
            get => (bool)GetValue(NoNetworkInfoVisibleProperty);
            set => SetValue(NoNetworkInfoVisibleProperty, value);
        }

        /// <summary>
        /// Setting Body swaps only the host's content. Assigning Content instead would drop the
        /// loader overlay.
        /// </summary>
        protected View Body
        {
            get => _bodyHost.Content;
            set => _bodyHost.Content = value;
        }
    }
}
