/*
 * ArrayAdapter for Android drop-down lists that builds each row from a layout resource with a
 * fixed font, size and colour, and pairs with BoxArrayFilter, which always returns the full list.
 */
using System.Collections;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using View = Android.Views.View;

namespace Components.MAUI.Platforms.Android.Adapters;

internal sealed class BoxArrayAdapter(global::Android.Content.Context context, int textViewResourceId, IList objects)
    : ArrayAdapter(context, textViewResourceId, objects)
{
    private readonly IList _objects = objects;
    private readonly Filter _filter = new BoxArrayFilter(objects);

    public override View GetView(int position, View convertView, ViewGroup parent)
    {
        // A new row is inflated on every call, and convertView is not reused.
        var vi = LayoutInflater.From(Context);
        var inflate = vi?.Inflate(
            _Microsoft.Android.Resource.Designer.Resource.Layout.layout_auto_complete_item,
            null);

        var itemTextView =
            inflate?.FindViewById<TextView>(
                _Microsoft.Android.Resource.Designer.Resource.Id.auto_complete_item_text);
        // If the layout lacks the text view, the inflated row is returned without styling.
        if (itemTextView is null)
        {
            return inflate;
        }

        itemTextView.Typeface = Typeface.CreateFromAsset(
            global::Android.App.Application.Context.Assets, "Montserrat-Regular.ttf");
        // Android reads this size in scaled pixels.
        itemTextView.TextSize = 16f;
        itemTextView.SetTextColor(Microsoft.Maui.Platform.ColorExtensions.ToPlatform(Constants.ColorsConstants.PrimaryTextColor));
        itemTextView.Text = _objects[position]?.ToString();

        return inflate;
    }

    public override Filter Filter => _filter;

    protected override void Dispose(bool disposing)
    {
        // The filter holds its own Java list, so it is disposed along with the adapter.
        _filter?.Dispose();
        base.Dispose(disposing);
    }
}
