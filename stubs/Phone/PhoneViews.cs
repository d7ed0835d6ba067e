// Stand-in for the phone (Android host): the Android views behind MAUI views. On Android every view that is shown
// has a handler whose platform view is an Android widget, made before the view is loaded; platform behaviours
// (PlatformBehavior<Entry, EditText>) work on that widget. Here an entry gets its handler with an EditText as soon
// as it joins a parent (while its page is being built), so it has it when its page joins the window; it takes the
// focus when the app or a finger asks and gives it up, as the EditText does, so the entry's Focused/Unfocused run.
// A web view loads the address set as its source and follows the server's redirects, raising Navigating for each
// address it goes to (the app may cancel it) and Navigated once a page is loaded, as Android's WebView does.
using System.ComponentModel;
using System.Net;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Handlers;

namespace Phone;

public static class PhoneViews
{
    private static readonly HttpClient Http = new(new HttpClientHandler { AllowAutoRedirect = false });

    /// <summary>Watches the element tree (MAUI's visual-tree notifications) for entries without a handler and for web views.</summary>
    public static void Install()
    {
        AppContext.SetSwitch("Microsoft.Maui.RuntimeFeature.EnableMauiDiagnostics", true);
        VisualDiagnostics.VisualTreeChanged += (_, e) =>
        {
            if (e.ChangeType == VisualTreeChangeType.Add && e.Child is Element child)
                foreach (var view in child.GetVisualTreeDescendants())
                    if (view is Entry entry)
                        GiveHandler(entry);
                    else if (view is WebView web && Browsing.TryAdd(web, web))
                    {
                        web.PropertyChanged += OnWebViewPropertyChanged;
                        if (web.Source is UrlWebViewSource) _ = LoadAsync(web);
                    }
        };
    }

    private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<WebView, WebView> Browsing = new();

    private static void OnWebViewPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == WebView.SourceProperty.PropertyName && sender is WebView { Source: UrlWebViewSource } web)
            _ = LoadAsync(web);
    }

    /// <summary>Loads the source's address; each redirect is a new navigation the app sees first.</summary>
    private static async Task LoadAsync(WebView web)
    {
        var source = web.Source;
        var url = ((UrlWebViewSource)source).Url;
        for (var hops = 0; url != null && hops < 10; hops++)
        {
            var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, url);
            await OnUi(web, () => ((IWebViewController)web).SendNavigating(navigating));
            if (navigating.Cancel)
                return;
            HttpResponseMessage response;
            try
            {
                response = await Http.GetAsync(url);
            }
            catch (HttpRequestException)
            {
                await OnUi(web, () => ((IWebViewController)web).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, url, WebNavigationResult.Failure)));
                return;
            }
            if (response.StatusCode is >= HttpStatusCode.MovedPermanently and <= HttpStatusCode.PermanentRedirect && response.Headers.Location is { } location)
            {
                url = new Uri(new Uri(url), location).ToString();
                continue;
            }
            var loaded = url;
            await OnUi(web, () => ((IWebViewController)web).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, loaded,
                response.IsSuccessStatusCode ? WebNavigationResult.Success : WebNavigationResult.Failure)));
            return;
        }
    }

    private static Task OnUi(WebView web, Action action)
    {
        var done = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        web.Dispatcher.Dispatch(() =>
        {
            try { action(); done.SetResult(); }
            catch (Exception ex) { done.SetException(ex); }
        });
        return done.Task;
    }

    private static void GiveHandler(Entry entry)
    {
        if (entry.Handler != null || IPlatformApplication.Current?.Services is not { } services)
            return;
        var handler = new EditTextHandler();
        handler.SetMauiContext(new MauiContext(services));
        entry.Handler = handler;
    }

    /// <summary>The entry's Android view: an EditText, which takes the focus when asked and gives it up.</summary>
    private sealed class EditTextHandler() : EntryHandler(Mapper, Commands)
    {
        private static readonly CommandMapper<IEntry, IEntryHandler> Commands = new(CommandMapper)
        {
            [nameof(IView.Focus)] = (_, entry, request) => (request as FocusRequest)?.TrySetResult(entry.IsFocused = true),
            [nameof(IView.Unfocus)] = (_, entry, _) => entry.IsFocused = false,
        };

        protected override object CreatePlatformView() => new Android.Widget.EditText(Android.App.Application.Context);
    }
}
