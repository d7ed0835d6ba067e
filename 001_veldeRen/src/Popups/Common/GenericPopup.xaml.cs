/*
 * Code-behind for a general-purpose popup that reacts when its binding context becomes a
 * GenericPopupVM. It keeps that view model, sets theme-dependent icons on two images, and, if a
 * cancel action is set, routes the system back button to the view model's CancelCommand through
 * IPageBehaviorService.
 */
using Prism.Ioc;

using veldeRen.Classes.Base;
using veldeRen.Services.Interfaces;



namespace veldeRen.Popups.Common
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public partial class GenericPopup : VeldeRenPopup
    {
        /// <summary>
        /// Set in OnBindingContextChanged and read later in OnAppearingAnimationEnd.
        /// </summary>
        private GenericPopupVM _genericPopupVm;

        public GenericPopup()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            if (BindingContext is GenericPopupVM viewModel)
            {
                _genericPopupVm = viewModel;
                // Theme icons are set only when a dark icon is given; otherwise both images are
                // left untouched here.
                if (!string.IsNullOrWhiteSpace(viewModel.DarkThemeIcon))
                {
                    PopupImageP.SetAppTheme<string>(Image.SourceProperty, viewModel.Icon, viewModel.DarkThemeIcon);
                    PopupImageL.SetAppTheme<string>(Image.SourceProperty, viewModel.Icon, viewModel.DarkThemeIcon);
                }

                if (viewModel.IsCancelActionSet is true)
                {
                    // The action is keyed by this popup's hash code, which ties the registration
                    // to this instance.
                    IPageBehaviorService pageBehaviorServicee = (IPageBehaviorService)ContainerLocator.Current.Resolve(typeof(IPageBehaviorService));
                    pageBehaviorServicee.AddSystemBackButtonAction(() => viewModel.CancelCommand.Execute(), this.GetHashCode());
                }
            }

            base.OnBindingContextChanged();
        }


        protected override void OnAppearingAnimationEnd()
        {
            // Registers the same hash-keyed back-button action again once the appearing animation
            // has finished, using the stored view model.
            if (_genericPopupVm.IsCancelActionSet is true)
            {
                IPageBehaviorService pageBehaviorServicee = (IPageBehaviorService)ContainerLocator.Current.Resolve(typeof(IPageBehaviorService));
                pageBehaviorServicee.AddSystemBackButtonAction(() => _genericPopupVm.CancelCommand.Execute(), this.GetHashCode());
            }

            base.OnAppearingAnimationEnd();
        }
    }
}
