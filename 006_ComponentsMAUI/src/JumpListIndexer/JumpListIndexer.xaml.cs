/*
 * Drives an alphabet side bar for a hosted CollectionView. Dragging over the letters scrolls the
 * list to the first item with that key, and scrolling the list highlights the letter of the first
 * visible item. The Collection setter moves the event subscriptions and the view itself into the
 * layout, and _lastIndexView holds the single highlighted letter, which both directions share.
 * OnUnloaded releases the pan subscription, the letters and the collection.
 */
using Components.MAUI.Effects;
using Components.MAUI.Helpers;
using Components.MAUI.JumpListIndexer.Helpers;
using Components.MAUI.Settings;
using Microsoft.Maui.Controls.Shapes;
using System.Linq;

namespace Components.MAUI.JumpListIndexer;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class JumpListIndexer
{
	private IndexView _lastIndexView;
	
	private CollectionView _collection;
	
	public CollectionView Collection
	{
		get => _collection;
		set
		{
            // The old view is detached before the field changes. Grid changes are queued on the
            // main thread, so they take effect after the setter returns.
            OnCollectionPropertyChanged(_collection, value);
            _collection = value;
        }
	}

	public JumpListIndexer()
	{
		InitializeComponent();

        BoxViewTouchEffect.OnPanUpdated += OnPanUpdated;

        // "#" stands for every key that is not a letter, which matches how the helper lookups
        // treat non-letters.
        List<string> alphabet = 
		[
			"#", "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U",
			"V", "W", "X", "Y", "Z"
        ];
        BindableLayout.SetItemsSource(IndexesContainer, alphabet);
	}

    public void OnUnloaded()
    {
        BoxViewTouchEffect.OnPanUpdated -= OnPanUpdated;
        MainThread.BeginInvokeOnMainThread(() => BindableLayout.SetItemsSource(IndexesContainer, null));
        Collection = null;
    }

	private void OnCollectionPropertyChanged(CollectionView oldValue, CollectionView newValue)
	{
        if (oldValue is not null)
        {
            oldValue.Scrolled -= CollectionScrolled;
            oldValue.SizeChanged -= CollectionSizeChanged;
            MainThread.BeginInvokeOnMainThread(() => TestGrid.Remove(oldValue));
        }

        if (newValue is null)
        {
            return;
        }

        MainThread.BeginInvokeOnMainThread(() => TestGrid.Add(newValue));
        newValue.Scrolled += CollectionScrolled;
        newValue.SizeChanged += CollectionSizeChanged;
    }

	/// <summary>
	/// A size change is handled as a scroll to item 0, so the highlight resets to the first item's
	/// letter.
	/// </summary>
	private void CollectionSizeChanged(object sender, EventArgs e) => CollectionScrolled(sender, new ItemsViewScrolledEventArgs {FirstVisibleItemIndex = 0});

	private void CollectionScrolled(object sender, ItemsViewScrolledEventArgs e)
	{
		CollectionView collectionView = sender as CollectionView;
		// Only item sources that are IEnumerable<IIndexableModel> are handled; any other source
		// leaves the highlight unchanged.
		if (collectionView is not { ItemsSource: IEnumerable<IIndexableModel> itemsSource })
            return;

        IndexView selectedIndexElement = GetIndexViewByIndex(scrollIndex: e.FirstVisibleItemIndex, collection: itemsSource?.ToList());
        if (selectedIndexElement is null)
        {
            return;
        }

        if (_lastIndexView is not null)
        {
            _lastIndexView.IsSelected = false;
        }
    
        _lastIndexView = selectedIndexElement;
        _lastIndexView.IsSelected = true;
    }

	private void OnPanUpdated(object sender, PanUpdatedEventArgs e)
	{
		// The pan totals are hit-tested against the letter views, and the first child that
		// contains the point wins.
		IView selectedView = GetSelectedView(e.TotalX, e.TotalY);

        if (selectedView is IndexView selectedIndexView)
		{
			// Moving within the same letter is ignored, so each letter scrolls the list and
			// vibrates once per entry.
			if (selectedIndexView != _lastIndexView)
			{
				if (Collection?.ItemsSource is not IEnumerable<IIndexableModel> itemsSource) return;

                List<IIndexableModel> collection = itemsSource.ToList();
                IIndexableModel item = selectedIndexView.Index.GetIndexableModelByIndex(collection);

				// A letter with no matching item does nothing and keeps the previous highlight.
				if (item is null) return;
                
                Microsoft.Maui.Devices.HapticFeedback.Default.Perform(Microsoft.Maui.Devices.HapticFeedbackType.Click);

                int gotoIndex = collection.ToList().IndexOf(item);
				if (gotoIndex < 0) return;

                Collection.ScrollTo(gotoIndex, position: ScrollToPosition.Start, animate: false);
                if (_lastIndexView is not null)
                {
                    _lastIndexView.IsSelected = false;
                }

                selectedIndexView.IsSelected = true;
                _lastIndexView = selectedIndexView;
            }
        }
	}
    private IView GetSelectedView(double x, double y)
    {
        IView view = null;

        // Any exception during hit testing is swallowed and gives null, which OnPanUpdated
        // ignores.
        try
        {
            IList<IView> visibleOptions = IndexesContainer?.Children;
            if (visibleOptions is not null)
            {
                foreach (IView currentView in visibleOptions)
                {
                    if (ViewPositioningHelper.IsPointInView(x, y, currentView as View))
                    {
                        view = currentView;
                        break;
                    }
                }
            }
        }
        catch (Exception)
        {
        }

        return view;
    }

    private IndexView GetIndexViewByIndex(int scrollIndex, IList<IIndexableModel> collection)
    {
        try
		{
			if (collection == null || collection.Count == 0)
			{
				return null;
			}

			// If the first visible index is 3 and that item's key is 'B', the result is 'b', which
			// selects the "B" view. An index out of range, or a child that is not an IndexView in
			// the Cast below, throws and returns null.
			char currentChar = char.ToLower(collection[scrollIndex].Key, Settings.Settings.Culture);

            List<IndexView> indexViews = IndexesContainer.Children.Cast<IndexView>().ToList();
			return currentChar.GetIndexViewByIndex(indexViews);
        }
        catch (Exception)
        {
            return null;
        }
    }
}
