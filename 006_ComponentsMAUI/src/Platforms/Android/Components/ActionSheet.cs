using System.Collections.Generic;
using Components.MAUI.Handlers.Fragments;
using System;
using Components.MAUI.Platforms.Android.Abstact;
using Microsoft.Maui;
using Microsoft.Maui.Platform;
using Components.MAUI.Interfaces;

namespace Components.MAUI.Platforms.Android.Components
{

    /// <summary>
    /// A component used to display an action sheet with the specified actions.
    /// </summary>
    public class ActionSheet : AndroidOnScreenOverlay, IDisposable
    {
        /// <summary>
        /// A custom event that is raised when the action sheet is hidden
        /// </summary>
        public EventHandler? OnHide { get; set; }

        /// <summary>
        /// A reference to the ActionSheetFragment
        /// </summary>
        private global::Components.MAUI.Handlers.Fragments.ActionSheetFragment? _actionSheetFragment;

        /// <summary>
        /// A reference to the action sheet buttons
        /// </summary>
        private IList<IActionSheetButton>? _buttons;

        /// <summary>
        /// A reference to the action sheet title
        /// </summary>
        private string? _title;

        private bool _disposed;

        #region Public functions

        /// <summary>
        /// Shows the action sheet
        /// </summary>
        /// <param name="anchor">The MAUI anchor</param>
        /// <param name="buttons">The buttons to be included in the action sheet</param>
        /// <param name="title">The title of the action sheet</param>
        public void Show(IView anchor, IList<IActionSheetButton> buttons, string title = null)
        {
            // CreateOverlayView builds the fragment from these fields, so they must hold the new
            // values before the base class shows the overlay.
            _buttons = buttons;
            _title = title;

            // The action sheet always animates in; there is no way to turn animation off.
            base.Show(anchor, true);
        }

        /// <summary>
        /// Hides the action sheet
        /// </summary>
        public void Hide()
        {
            // Detaching also clears the stored buttons and title, so a later Show must pass them
            // again.
            PerformHidingAnimation();
            (this as IDialog)?.Clean();
        }

        #endregion

        #region Overlay functions

        /// <summary>
        /// Creates the action sheet view
        /// </summary>
        protected override void CreateOverlayView() => _actionSheetFragment = new(_buttons!, _title);

        /// <summary>
        /// Attaches the action sheet on top of the entire application
        /// </summary>
        protected override void AttachOverlayToParent()
        {
            // The activity result is asserted non-null. The fragment is shown with an empty tag.
            _actionSheetFragment!.Show(ContextExtensions.GetFragmentManager(AndroidOnScreenOverlay.GetMauiActivity()!), string.Empty);

            // Registered after Show so that a dismissal of the fragment is reported back to this
            // overlay.
            _actionSheetFragment?.SetOnDismissListener(new OnScreenOverlayDismissListener<ActionSheet>(this));

            base.AttachOverlayToParent();
        }

        /// <summary>
        /// Detaches the attached action sheet
        /// </summary>
        protected override void DetachOverlayFromParent()
        {
            // Raised first, on every detach, whether it comes from Hide or from the fragment being
            // dismissed.
            this.OnHide?.Invoke(this, EventArgs.Empty);

            // The listener is removed before Dismiss so that this dismissal is not reported back
            // and does not start a second detach.
            _actionSheetFragment?.SetOnDismissListener(null);
            _actionSheetFragment?.Dismiss();
            // Dropping the reference makes a repeated detach a no-op and forces the next Show to
            // create a new fragment.
            _actionSheetFragment = null;

            Clean();
            base.DetachOverlayFromParent();
        }

        #endregion

        #region Animation functions

        /// <summary>
        /// The fragment is attached only after the base showing animation has been started.
        /// </summary>
        protected override void PerformShowingAnimation()
        {
            base.PerformShowingAnimation();

            AttachOverlayToParent();
        }

        /// <summary>
        /// The detach runs as soon as the base call returns. It does not wait for the completion
        /// callback.
        /// </summary>
        protected override void PerformHidingAnimation(Action completion = null)
        {
            base.PerformHidingAnimation(completion);

            DetachOverlayFromParent();
        }

        #endregion

        /// <summary>
        /// Releases the references to the last shown buttons and title.
        /// </summary>
        private void Clean()
        {
            _buttons = null;
            _title = null;
        }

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
            // Dispose can be called any number of times; only the first call does anything.
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // The fragment is touched only on the explicit Dispose path, never from
                // finalization.
                _actionSheetFragment?.Dispose();
            }

            _disposed = true;
        }
    }
}
