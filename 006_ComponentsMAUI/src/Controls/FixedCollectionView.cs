using Android.Views;
using AndroidX.RecyclerView.Widget;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Handlers.Items;

namespace Components.MAUI.Controls;

/// <summary>
/// CollectionView that rebinds its Android list when its width changes.
/// </summary>
public class FixedCollectionView : CollectionView
{
    static FixedCollectionView()
    {
        // The mapping is added once to the shared handler mapper and only acts on FixedCollectionView instances.
        CollectionViewHandler.Mapper.AppendToMapping("Width",
            (CollectionViewHandler handler, CollectionView view) => (view as FixedCollectionView)?.OnWidthPropertyChanged(handler, view));
    }

    public FixedCollectionView()
    {
    }

    private void OnWidthPropertyChanged(CollectionViewHandler _, CollectionView __)
    {
        if (Handler?.PlatformView is not RecyclerView recyclerView)
            return;

        // Forcing a full rebind lets item views remeasure for the new width.
        recyclerView.GetAdapter()?.NotifyDataSetChanged();
    }
}
