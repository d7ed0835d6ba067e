/*
 * Popup page whose content comes through the PopupContent bindable property. When it appears while
 * the app reports running in the background, it pads its bottom by the Android navigation bar
 * height.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts.Providers;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Layouts;
using Mopups.Pages;
using Prism.Ioc;

namespace veldeRen.Classes.Base
{
    [ExcludeFromCodeCoverage]
    public partial class VeldeRenPopup : PopupPage
    {
        private IBackgroundStatusProvider _backgroundStatusProvider;

        public static readonly BindableProperty PopupContentProperty = BindableProperty.Create(nameof(PopupContent), typeof(View), typeof(VeldeRenPopup));

        public View PopupContent
        {
            get { return (View)GetValue(PopupContentProperty); }
            set { SetValue(PopupContentProperty, value); }
        }

        public VeldeRenPopup()
		{
			InitializeComponent();
		}

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The provider is resolved from the container on the first appearance and reused on
            // later ones.
            if (_backgroundStatusProvider == null)
                _backgroundStatusProvider = ContainerLocator.Current.Resolve<IBackgroundStatusProvider>();

            if (!_backgroundStatusProvider.IsRunningInBackground)
                return;

            var activity = Platform.CurrentActivity;
            // A missing activity, resources or metrics ends the method and leaves the padding
            // unchanged.
            if (activity?.Resources?.DisplayMetrics == null)
                return;

            int navBarHeightResId = activity.Resources.GetIdentifier(
                "navigation_bar_height",
                "dimen",
                "android");

            // GetIdentifier returns 0 when no such resource exists.
            if (navBarHeightResId == 0)
                return;

            float navBarHeightPx = activity.Resources.GetDimensionPixelSize(navBarHeightResId);
            float density = activity.Resources.DisplayMetrics.Density;
            // Converts pixels to density-independent units, so 126 px at density 3.0 gives 42.
            float navBarHeightDp = navBarHeightPx / density;

            this.Padding = new Thickness(0, 0, 0, navBarHeightDp);
        }
    }
}
