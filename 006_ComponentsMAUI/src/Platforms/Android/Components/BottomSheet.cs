using Components.MAUI.Handlers.Fragments;
using System;
using Components.MAUI.Platforms.Android.Abstact;
using Microsoft.Maui;
using Microsoft.Maui.Platform;
using Components.MAUI.Interfaces;

namespace Components.MAUI.Platforms.Android.Components
{

    /// <summary>
    /// A component used to display a bottom sheet.
    /// </summary>
    public class BottomSheet : AndroidOnScreenOverlay, IDisposable, IBottomSheet
    {
        /// <summary>
        /// A reference to the BottomSheetFragment
        /// </summary>
        private global::Components.MAUI.Handlers.Fragments.BottomSheetFragment _bottomSheetFragment;

        private bool _disposed;

        /// <summary>
        /// These can be set through IBottomSheet, but Show overwrites all three before creating the
        /// view.
        /// </summary>
        public string Title { get; set; }
        public string Description { get; set; }
        public bool HasCloseButton { get; set; }

        #region Public functions

        /// <summary>
        /// Shows the bottom sheet
        /// </summary>
        /// <param name="anchor">The MAUI anchor</param>
        /// <param name="title">The title of the bottom sheet</param>
        /// <param name="description">The description of the bottom sheet</param>
        /// <param name="hasCloseButton">Determine whether to include a close button on the bottom sheet</param>
        /// <param name="animate">Determines whether the animation will happen</param>
        public void Show(IView anchor, string title, string description, bool hasCloseButton, bool animate = true)
        {
            Title = title;
            Description = description;
            HasCloseButton = hasCloseButton;

            base.Show(anchor, animate);
        }

        #endregion

        #region Overlay functions

        /// <summary>
        /// Creates the bottom sheet view
        /// </summary>
        protected override void CreateOverlayView()
        {
            // The values are passed as they are. The ! only silences the nullable warning.
            _bottomSheetFragment = new(Title!, Description!, HasCloseButton);
        }

        /// <summary>
        /// Attaches the bottom sheet on top of the entire application
        /// </summary>
        protected override void AttachOverlayToParent()
        {
            // The activity result is asserted non-null, and the fragment is shown with an empty
            // tag.
            _bottomSheetFragment!.Show(ContextExtensions.GetFragmentManager(AndroidOnScreenOverlay.GetMauiActivity()!), string.Empty);

            // The close button inside the fragment goes through the same hiding path as any other
            // hide. Each attach wires a fresh delegate onto the new fragment.
            _bottomSheetFragment.OnCloseRequested = new Action(() =>
            {
                PerformHidingAnimation();
            });

            // Registered after Show so that an outside dismissal of the fragment is reported back
            // to this overlay.
            _bottomSheetFragment?.SetOnDismissListener(new OnScreenOverlayDismissListener<BottomSheet>(this));

            base.AttachOverlayToParent();
        }

        /// <summary>
        /// Detaches the attached bottom sheet
        /// </summary>
        protected override void DetachOverlayFromParent()
        {
            // The listener is unhooked before Dismiss so that this dismissal does not re-enter the
            // detach path.
            _bottomSheetFragment?.SetOnDismissListener(null);
            _bottomSheetFragment?.Dismiss();
            // Cleared so that the next Show builds a new fragment and a repeated detach does
            // nothing.
            _bottomSheetFragment = null;

            base.DetachOverlayFromParent();
        }

        #endregion

        #region Animation functions

        protected override void PerformShowingAnimation()
        {
            base.PerformShowingAnimation();

            AttachOverlayToParent();
        }

        protected override void PerformHidingAnimation(Action completion = null)
        {
            // The detach happens immediately after the base call, not from the completion
            // callback.
            base.PerformHidingAnimation(completion);

            DetachOverlayFromParent();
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
            // Guards against repeated disposal.
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _bottomSheetFragment?.Dispose();
            }

            _disposed = true;
        }
    }
}
