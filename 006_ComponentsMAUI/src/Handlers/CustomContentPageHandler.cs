/*
 * Links a content page's native view to the AndroidX fragment that hosts it. When the view
 * attaches to a window inside a FragmentContainerView, the handler takes that container's fragment
 * and registers a ContentPageFragmentLifecycleObserver on its lifecycle. Once the fragment is set,
 * later attaches do nothing, so the observer is added a single time per handler.
 */
using Android.Views;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using Components.MAUI.Handlers.Observers;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;

namespace Components.MAUI.Handlers;

public class CustomContentPageHandler : PageHandler
{
    protected bool IsAssociatedFragmentNotSet => AssociatedFragment is null;

    private Fragment? AssociatedFragment { get; set; }

    protected override ContentViewGroup CreatePlatformView()
    {
        var view = base.CreatePlatformView();
        // Removing before adding leaves exactly one subscription, even if this runs again for the
        // same view.
        view.ViewAttachedToWindow -= OnViewAttached;
        view.ViewAttachedToWindow += OnViewAttached;
        return view;
    }

    protected override void DisconnectHandler(ContentViewGroup? platformView)
    {
        if (platformView is not null)
        {
            platformView.ViewAttachedToWindow -= OnViewAttached;
        }

        base.DisconnectHandler(platformView);
    }

    private void OnViewAttached(object? sender, EventArgs args)
    {
        // If the parent is not a FragmentContainerView, the fragment stays null and the lookup is
        // retried on the next attach.
        if (PlatformView.Parent is not null && IsAssociatedFragmentNotSet)
        {
            AssociatedFragment = (PlatformView.Parent as FragmentContainerView)?.Fragment as Fragment;
            AssociatedFragment?.Lifecycle.AddObserver(new ContentPageFragmentLifecycleObserver(AssociatedFragment, this));
        }
    }
}
