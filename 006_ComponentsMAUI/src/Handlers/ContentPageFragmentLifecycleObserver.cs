/*
 * Forwards an AndroidX fragment's lifecycle events to the ContentPage behind a MAUI handler. Each
 * exported callback resolves the page from the handler's VirtualView when first needed and caches
 * it. It then calls the matching method only if the page implements the corresponding aware
 * interface. On destroy the observer unregisters itself from the fragment's lifecycle, so it must
 * be added to that same fragment's Lifecycle to receive any events.
 */
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using Components.MAUI.Interfaces;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Components.MAUI.Handlers;

public class ContentPageFragmentLifecycleObserver : Java.Lang.Object, ILifecycleObserver
{
    private readonly Fragment _fragment;
    private readonly IElementHandler _handler;
    private ContentPage _page;

    public ContentPageFragmentLifecycleObserver(Fragment fragment, IElementHandler handler)
    {
        _fragment = fragment;
        _handler = handler;
    }

    [Java.Interop.Export]
    [Lifecycle.Event.OnCreate]
    public virtual void OnCreate()
    {
        // The ??= keeps the first non-null page found. If the handler has no ContentPage yet, the
        // next event tries again.
        _page ??= _handler?.VirtualView as ContentPage;
        if (_page is IOnCreateAwarePage createAwarePage) createAwarePage.OnCreate();
    }

    [Java.Interop.Export]
    [Lifecycle.Event.OnStart]
    public virtual void OnStart()
    {
        _page ??= _handler?.VirtualView as ContentPage;
        if (_page is IOnStartAwarePage startAwarePage) startAwarePage.OnStart();
    }

    [Java.Interop.Export]
    [Lifecycle.Event.OnResume]
    public virtual void OnResume()
    {
        _page ??= _handler?.VirtualView as ContentPage;
        if (_page is IOnResumeAwarePage resumeAwarePage) resumeAwarePage.OnResume();
    }

    [Java.Interop.Export]
    [Lifecycle.Event.OnPause]
    public virtual void OnPause()
    {
        _page ??= _handler?.VirtualView as ContentPage;
        if (_page is IOnPauseAwarePage pauseAwarePage) pauseAwarePage.OnPause();
    }

    [Java.Interop.Export]
    [Lifecycle.Event.OnStop]
    public virtual void OnStop()
    {
        _page ??= _handler?.VirtualView as ContentPage;
        if (_page is IOnStopAwarePage stopAwarePage) stopAwarePage.OnStop();
    }

    [Java.Interop.Export]
    [Lifecycle.Event.OnDestroy]
    public virtual void OnDestroy()
    {
        _page ??= _handler?.VirtualView as ContentPage;
        if (_page is IOnDestroyAwarePage destroyAwarePage) destroyAwarePage.OnDestroy();

        // Removal follows the page's OnDestroy call, so the page still receives this final event.
        _fragment?.Lifecycle.RemoveObserver(this);
    }
}
