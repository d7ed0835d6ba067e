/*
 * Makes the RecyclerView behind a CollectionView non-focusable, and through an attach listener
 * also every child it attaches.
 */
using System.Diagnostics.CodeAnalysis;
using Android.Runtime;
using AndroidX.RecyclerView.Widget;

namespace Components.MAUI.Handlers;

public class ComponentsCollectionViewHandler : Microsoft.Maui.Controls.Handlers.Items.CollectionViewHandler
{
    protected override void ConnectHandler([NotNull] RecyclerView platformView)
    {
        base.ConnectHandler(platformView);

        platformView.Focusable = false;
        platformView.FocusableInTouchMode = false;
        platformView.AddOnChildAttachStateChangeListener(new CustomChildAttachStateChangeListener());
    }
}
