// Stand-in for AndroidX.RecyclerView.Widget, AndroidX.CardView.Widget, AndroidX.ConstraintLayout.Widget,
// AndroidX.Core.View and AndroidX.DocumentFile.Provider: a recycler view that binds a holder per item, a card
// that keeps its elevation, accessibility headings, and document files over the local file system.
using Android.Content;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    public class RecyclerView : ViewGroup
    {
        private Adapter? _adapter;

        public RecyclerView(Context? context) : base(context) { }

        public LayoutManager? GetLayoutManager() => _layoutManager;
        private LayoutManager? _layoutManager;
        public void SetLayoutManager(LayoutManager? layout) => _layoutManager = layout;

        public Adapter? GetAdapter() => _adapter;

        /// <summary>Sets the adapter and lays out one bound holder view per item.</summary>
        public void SetAdapter(Adapter? adapter)
        {
            _adapter = adapter;
            if (adapter != null)
                adapter.Attached = this;
            Rebind();
        }

        /// <summary>
        /// AndroidX creates views only for visible items and recycles holders through the layout
        /// manager; this stub drops every child and creates and binds one holder per item at once,
        /// never using the layout manager.
        /// </summary>
        internal void Rebind()
        {
            foreach (var child in Children.ToList())
                RemoveView(child);
            if (_adapter is null)
                return;
            for (var i = 0; i < _adapter.ItemCount; i++)
            {
                var holder = _adapter.OnCreateViewHolder(this, _adapter.GetItemViewType(i));
                if (holder is null) continue;
                _adapter.OnBindViewHolder(holder, i);
                AddView(holder.ItemView);
            }
        }

        public abstract class Adapter : Java.Lang.Object
        {
            internal RecyclerView? Attached { get; set; }
            public abstract int ItemCount { get; }
            public virtual int GetItemViewType(int position) => 0;
            public abstract ViewHolder? OnCreateViewHolder(ViewGroup? parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public void NotifyDataSetChanged() => Attached?.Rebind();
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView) => ItemView = itemView;
            public View ItemView { get; }
        }

        public abstract class LayoutManager : Java.Lang.Object { }

        public interface IOnChildAttachStateChangeListener
        {
            void OnChildViewAttachedToWindow(View view);
            void OnChildViewDetachedFromWindow(View view);
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public LinearLayoutManager(Context? context) { }
    }
}

namespace AndroidX.CardView.Widget
{
    public class CardView : Android.Widget.FrameLayout
    {
        public CardView(Context? context) : base(context) { }
        public float CardElevation { get; set; } = 2f;
    }
}

namespace AndroidX.ConstraintLayout.Widget
{
    public class ConstraintLayout : ViewGroup
    {
        public ConstraintLayout(Context? context) : base(context) { }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }
}

namespace AndroidX.Core.View
{
    public static class ViewCompat
    {
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Android.Views.View, object> Headings = new();

        public static void SetAccessibilityHeading(Android.Views.View view, bool isHeading)
        {
            Headings.Remove(view);
            if (isHeading)
                Headings.Add(view, true);
        }

        public static bool IsAccessibilityHeading(Android.Views.View view) => Headings.TryGetValue(view, out _);
    }
}

namespace AndroidX.DocumentFile.Provider
{
    /// <summary>A document in a tree the user picked: here a path on the local file system.</summary>
    public class DocumentFile : Java.Lang.Object
    {
        private readonly string _path;
        private DocumentFile(string path) => _path = path;

        public Android.Net.Uri Uri => Android.Net.Uri.FromFile(_path);

        /// <summary>
        /// The tree URI's path is taken as a local directory here, while AndroidX resolves the tree
        /// through a document provider.
        /// </summary>
        public static DocumentFile? FromTreeUri(Context context, Android.Net.Uri treeUri) =>
            treeUri.Path is { } path ? new DocumentFile(path) : null;

        public bool Exists() => Directory.Exists(_path) || File.Exists(_path);

        public DocumentFile? CreateFile(string mimeType, string displayName)
        {
            if (!Directory.Exists(_path))
                return null;
            var file = Path.Combine(_path, displayName);
            // mimeType is ignored and an existing file of that name is overwritten with an empty
            // one.
            File.WriteAllBytes(file, []);
            return new DocumentFile(file);
        }
    }
}
