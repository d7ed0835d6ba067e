/*
 * Configures each Android WebView the handler connects. It turns on cookies (including third-party
 * ones), JavaScript, DOM storage and multi-window support, enables payment request settings where
 * the WebView supports them, and installs the chrome client that serves window-open requests.
 */
using AndroidX.WebKit;
using Android.Webkit;
using Microsoft.Maui.Handlers;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen
{
    [ExcludeFromCodeCoverage]
    public class CustomWebViewHandler : WebViewHandler
    {
        protected override void ConnectHandler(Android.Webkit.WebView platformView)
        {
            base.ConnectHandler(platformView);

            // The base handler is always connected first; when no platform view is given, the rest
            // of the setup is skipped.
            if (platformView == null)
            {
                return;
            }

            var cookieManager = Android.Webkit.CookieManager.Instance;
            cookieManager?.SetAcceptThirdPartyCookies(platformView, true);
            cookieManager?.SetAcceptCookie(true);

            platformView.Settings.JavaScriptEnabled = true;
            platformView.Settings.DomStorageEnabled = true;
            platformView.Settings.SetSupportMultipleWindows(true);
            platformView.Settings.JavaScriptCanOpenWindowsAutomatically = true;

            // Both payment settings are applied only when the installed WebView reports the
            // feature as supported at runtime.
            if (WebViewFeature.IsFeatureSupported(WebViewFeature.PaymentRequest))
            {
                WebSettingsCompat.SetPaymentRequestEnabled(platformView.Settings, true);
                WebSettingsCompat.SetHasEnrolledInstrumentEnabled(platformView.Settings, true);
            }

            platformView.SetWebChromeClient(new CustomWebChromeClient());
        }
    }
}
