using Components.MAUI.Handlers.Fragments;
using Components.MAUI.Interfaces;
using System;
using Components.MAUI.Platforms.Android.Abstact;
using Microsoft.Maui;
using Microsoft.Maui.Platform;

namespace Components.MAUI.Platforms.Android.Components
{
    /// <summary>
    /// A custom native android layout component used to display a loading indicator
    /// </summary>
    public class LoadingIndicator : AndroidOnScreenOverlay, ILoadingIndicator, IDisposable
    {
        public string Title { get; set; }

        /// <summary>
        /// A reference to the loading indicator fragment
        /// </summary>
        private LoadingIndicatorFragment? _dialogFragment;

        /// <summary>
        /// A property used to maintain the animation state
        /// </summary>
        private bool _animate;

        private bool _disposed;

        #region Public functions

        /// <summary>
        /// Shows the loading indicator
        /// </summary>
        /// <param name="anchor">The MAUI anchor</param>
        /// <param name="title">The loading indicator title</param>
        /// <param name="animate">Determines whether the animation will happen</param>
        public void Show(IView anchor, string title, bool animate = true)
        {
            // Kept because CreateOverlayView passes it to the fragment. The same value also drives
            // the base show.
            _animate = animate;
            this.Title = title;

            base.Show(anchor, animate);
        }

        #endregion

        #region Overlay functions

        /// <summary>
        /// Creates the loading indicator view
        /// </summary>
        protected override void CreateOverlayView() => _dialogFragment = new(Title, _animate);

        /// <summary>
        /// Attaches the loading indicator on top of the entire application
        /// </summary>
        protected override void AttachOverlayToParent()
        {
            // If no fragment was created, nothing is shown, but the base attach still runs.
            _dialogFragment?.Show(ContextExtensions.GetFragmentManager(AndroidOnScreenOverlay.GetMauiActivity()!), string.Empty);

            base.AttachOverlayToParent();
        }

        #endregion


        #region Animation functions

        /// <summary>
        /// Shows the loading indicator
        /// </summary>
        protected override void PerformShowingAnimation()
        {
            base.PerformShowingAnimation();

            // The fragment is shown only after the base showing animation has been started.
            AttachOverlayToParent();
        }

        /// <summary>
        /// Hides the loading indicator
        /// </summary>
        /// <param name="completion">The completion callback triggered when the animation completes</param>
        protected override void PerformHidingAnimation(Action? completion = null)
        {
            base.PerformHidingAnimation(completion);

            // The detach runs right after the base call returns, without waiting for completion.
            DetachOverlayFromParent();
        }

        /// <summary>
        /// Detaches the loading indicator from the parent
        /// </summary>
        protected override void DetachOverlayFromParent()
        {
            // The fragment is dismissed and the reference dropped, so a repeated detach is a no-op
            // and the next Show creates a new fragment.
            _dialogFragment?.Dismiss(true);
            _dialogFragment = null;

            ((ILoadingIndicator)this).Clean();
            // The base detach runs last, after the fragment is gone and the indicator state is
            // cleaned.
            base.DetachOverlayFromParent();
        }

        #endregion

        /// <summary>
        /// Code that runs on instance disposal
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Code that runs on instance disposal
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Only the first Dispose call has any effect.
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // The fragment is disposed only when Dispose is called explicitly, not from
                // finalization.
                _dialogFragment?.Dispose();
            }

            _disposed = true;
        }
    }
}
