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
    public FixedCollectionView()
    {
        // The mapping is added to the shared handler mapper, so every CollectionView is affected
        // and each new instance adds another entry.
        CollectionViewHandler.Mapper.AppendToMapping("Width", OnWidthPropertyChanged);
    }

    private void OnWidthPropertyChanged(CollectionViewHandler _, CollectionView __)
    {
        if (Handler?.PlatformView is not RecyclerView recyclerView)
            return;

        // Forcing a full rebind lets item views remeasure for the new width.
        recyclerView.GetAdapter()?.NotifyDataSetChanged();
    }
}
