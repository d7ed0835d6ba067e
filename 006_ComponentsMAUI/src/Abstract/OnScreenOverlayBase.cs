/*
 * Base class for overlays drawn on a parent view of type T, which subclasses locate. Show stores
 * the anchor and asks GetParentView to fill OnScreenOverlayParentView. It then builds the overlay
 * with CreateOverlayView and either runs the showing animation or attaches directly. Hide mirrors
 * this with the hiding animation or a direct detach. IsShowing changes only in
 * AttachOverlayToParent and DetachOverlayFromParent, so animation overrides must call them. When
 * DismissOnPageChange is true, the overlay detaches without animation as soon as the current page
 * starts navigating away.
 */
using System;
using Components.MAUI.Extensions;
using Components.MAUI.Interfaces;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Components.MAUI.Abstract
{
    public abstract class OnScreenOverlayBase<T> : IOnScreenOverlay where T : class
    {
        protected IView AnchorView { get; set; }
        protected T OnScreenOverlayParentView { get; set; }
        protected virtual bool DismissOnPageChange { get; }
        public bool IsShowing { get; protected set; }

        public virtual void Show(IView anchor, bool animate = true)
        {
            // A second Show while the overlay is showing is ignored, and the first anchor is kept.
            if (IsShowing) return;

            AnchorView = anchor;

            GetParentView();

            // If no parent is found, nothing is created and IsShowing stays false, although
            // AnchorView has already been replaced.
            if (OnScreenOverlayParentView == null) return;

            CreateOverlayView();

            if (animate)
            {
                PerformShowingAnimation();
            }
            else
            {
                AttachOverlayToParent();
            }

            if (DismissOnPageChange)
            {
                var currentPage = Application.Current.GetCurrentPage();

                if (currentPage != null)
                {
                    currentPage.NavigatingFrom += OnPageDismissed;
                }
            }
        }

        public virtual void Hide(bool animate = true)
        {
            if (animate)
            {
                PerformHidingAnimation();
            }
            else
            {
                DetachOverlayFromParent();
            }
        }

        protected virtual void AttachOverlayToParent() => IsShowing = true;

        protected virtual void DetachOverlayFromParent() => IsShowing = false;

        protected abstract void GetParentView();
        protected abstract void CreateOverlayView();

        protected virtual void PerformShowingAnimation() { }

        protected virtual void PerformHidingAnimation(Action completion = null) { }

        void OnPageDismissed(object sender, EventArgs args)
        {
            // Unsubscribes from whichever page is current when the event fires, then detaches
            // without animation.
            if (DismissOnPageChange)
            {
                var currentPage = Application.Current.GetCurrentPage();

                if (currentPage != null)
                {
                    currentPage.NavigatingFrom -= OnPageDismissed;
                }
            }

            DetachOverlayFromParent();
        }
    }
}
