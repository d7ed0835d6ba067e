// Stand-in for Android.Widget (Mono.Android): text views, buttons and images that keep what is set on them,
// array adapters and filters.
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Java.Lang;

namespace Android.Widget
{
    public class TextView : View
    {
        private string? _text = string.Empty;
        private IInputFilter[] _filters = [];

        public TextView(Context? context) : base(context) { }

        public string? Text
        {
            get => _text;
            set => _text = value ?? string.Empty;
        }

        public Typeface? Typeface { get; set; }
        public float TextSize { get; set; } = 14f;
        public Color CurrentTextColor { get; private set; } = Color.Black;
        public Paint? Paint { get; } = new();
        public PaintFlags PaintFlags { get; set; }
        public TextUtils.TruncateAt? Ellipsize { get; set; }
        public int MaxLines { get; private set; } = int.MaxValue;
        public bool IsSingleLine { get; private set; }
        public IKeyListener? KeyListener { get; set; }


        public void SetTextColor(Color color) => CurrentTextColor = color;
        /// <summary>
        /// A null list gives color 0 in this stub and only its default color is kept, whereas
        /// Android throws on null and keeps the whole state list.
        /// </summary>
        public void SetTextColor(Android.Content.Res.ColorStateList? colors) => CurrentTextColor = new Color(colors?.DefaultColor ?? 0);
        public void SetMaxLines(int maxLines) => MaxLines = maxLines;
        public void SetSingleLine() => SetSingleLine(true);
        public void SetSingleLine(bool singleLine)
        {
            IsSingleLine = singleLine;
            MaxLines = singleLine ? 1 : int.MaxValue;
        }
        /// <summary>
        /// Null gives an empty filter array here, whereas Android throws IllegalArgumentException.
        /// </summary>
        public void SetFilters(IInputFilter[]? filters) => _filters = filters ?? [];
        public IInputFilter[] GetFilters() => _filters;
    }

    public class EditText : TextView
    {
        public EditText(Context? context) : base(context) { }
    }

    public class Button : TextView
    {
        public Button(Context? context) : base(context) => Clickable = true;
    }

    public class ImageView : View
    {
        public ImageView(Context? context) : base(context) { }
        public int ImageResource { get; private set; }
        public Color? ColorFilter { get; private set; }
        public void SetImageResource(int resId) => ImageResource = resId;
        public void SetColorFilter(Color color) => ColorFilter = color;
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context? context) : base(context) => Clickable = true;
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context? context) : base(context) { }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public GravityFlags Gravity { get; set; }
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context? context) : base(context) { }
    }

    public abstract class BaseAdapter : Java.Lang.Object
    {
        public event EventHandler? DataSetChanged;
        public void NotifyDataSetChanged() => DataSetChanged?.Invoke(this, EventArgs.Empty);
        public abstract int Count { get; }
        public abstract View GetView(int position, View convertView, ViewGroup parent);
    }

    public class ArrayAdapter : BaseAdapter
    {
        private readonly System.Collections.IList _objects;

        public ArrayAdapter(Context context, int textViewResourceId, System.Collections.IList objects)
        {
            Context = context;
            _objects = objects;
        }

        public Context Context { get; }
        public override int Count => _objects.Count;
        public object? GetItem(int position) => _objects[position];
        /// <summary>
        /// Each read builds a new filter that passes every item and publishes nothing, unlike
        /// Android, which keeps one filter that matches items by prefix.
        /// </summary>
        public virtual Filter Filter => new PassAllFilter(_objects);

        /// <summary>
        /// The resource id and convertView are ignored here; Android inflates that layout and
        /// reuses convertView.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent) =>
            new TextView(Context) { Text = _objects[position]?.ToString() };

        private sealed class PassAllFilter(System.Collections.IList objects) : Filter
        {
            protected override FilterResults PerformFiltering(ICharSequence? constraint) => new() { Values = objects, Count = objects.Count };
            protected override void PublishResults(ICharSequence? constraint, FilterResults? results) { }
        }
    }

    public class FilterResults : Java.Lang.Object
    {
        public object? Values { get; set; }
        public int Count { get; set; }
    }

    public abstract class Filter : Java.Lang.Object
    {
        protected abstract FilterResults PerformFiltering(ICharSequence? constraint);
        protected abstract void PublishResults(ICharSequence? constraint, FilterResults? results);
    }
}
