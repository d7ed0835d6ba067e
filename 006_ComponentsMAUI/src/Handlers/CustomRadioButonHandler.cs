/*
 * Extends the MAUI radio button handler for Android so that each value update installs a new
 * accessibility delegate on the native view before the base update runs. Disconnecting the handler
 * or disposing it detaches the delegate, and disposing also releases the delegate it holds.
 */
using Components.MAUI.Platforms.Android.Services;
using Microsoft.Maui.Handlers;

namespace Components.MAUI.Handlers
{
    public class CustomRadioButonHandler : RadioButtonHandler, IDisposable
    {
        private bool _disposed;
        private AccessibilityDelegate _accessibilityDelegate;

        public override void UpdateValue(string property)
        {
            // No delegate is set when the virtual view is not a VisualElement.
            if (VirtualView is VisualElement visualElement)
            {
                _accessibilityDelegate = new AccessibilityDelegate(Accessibility.Role.None, visualElement, true, false);
                PlatformView.SetAccessibilityDelegate(_accessibilityDelegate);
            }

            base.UpdateValue(property);
        }

        protected override void DisconnectHandler(Android.Views.View? platformView)
        {
            if (platformView is not null)
                platformView.SetAccessibilityDelegate(null);

            base.DisconnectHandler(platformView);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Guard makes repeated Dispose calls no-ops.
            if (_disposed)
                return;

            if (disposing)
            {
                // The native view lets go of the delegate before the delegate is disposed.
                PlatformView?.SetAccessibilityDelegate(null);
                _accessibilityDelegate?.Dispose();
                _accessibilityDelegate = null;
            }

            _disposed = true;
        }

    }
}
