/*
 * Answers a page's request to open a new window by creating a fresh JavaScript-enabled WebView and
 * handing it back through the message's transport object.
 */
using Android.Webkit;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen
{
    [ExcludeFromCodeCoverage]
    public class CustomWebChromeClient : WebChromeClient
    {
        public override bool OnCreateWindow(Android.Webkit.WebView view, bool isDialog, bool isUserGesture, Android.OS.Message resultMsg)
        {
            if (view?.Context != null && resultMsg != null)
            {
                Android.Webkit.WebView newWebView = new Android.Webkit.WebView(view.Context);
                newWebView.Settings.JavaScriptEnabled = true;

                // The new view is attached and the message sent only when the message carries a
                // WebViewTransport; true is returned either way.
                if (resultMsg.Obj is Android.Webkit.WebView.WebViewTransport transport)
                {
                    transport.WebView = newWebView;
                    resultMsg.SendToTarget();
                }
            }
            return true;
        }
    }
}
