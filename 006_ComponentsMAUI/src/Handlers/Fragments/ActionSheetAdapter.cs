/*
 * Supplies a RecyclerView with one inflated button row per action sheet item. Binding sets the
 * row's text and gives the selected item its own colour and size. It also installs a click handler
 * that runs the item's Action and then the dismiss callback given to the constructor.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Components.MAUI.Constants;
using Components.MAUI.Interfaces;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Platform;
using _Microsoft.Android.Resource.Designer;

using View = Android.Views.View;
using Button = Android.Widget.Button;

namespace Components.MAUI.Handlers.Fragments;

internal sealed class ActionSheetAdapter : RecyclerView.Adapter
{
    internal sealed class ActionSheetViewHolder : RecyclerView.ViewHolder
    {
        /// <summary>
        /// Looked up once per inflated view by its resource id, then reused across binds.
        /// </summary>
        public Button? ButtonView;
        public EventHandler? ClickHandler;

        public ActionSheetViewHolder(View itemView) : base(itemView)
        {
            ButtonView = itemView.FindViewById<Button>(Resource.Id.action_sheet_button);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            ButtonView!.Dispose();
        }
    }

    private readonly IList<IActionSheetButton> _items;
    private readonly Action? _dismissAction;

    public ActionSheetAdapter(IList<IActionSheetButton> items, Action? onDismiss = null)
    {
        _items = items;
        _dismissAction = onDismiss;
    }

    public override RecyclerView.ViewHolder? OnCreateViewHolder(ViewGroup? parent, int viewType)
    {
        // The row is inflated against the parent for its layout parameters but not attached, since
        // RecyclerView attaches rows itself.
        View? contentView = LayoutInflater.From(parent!.Context!)?.Inflate(Resource.Layout.layout_action_sheet_button, parent, false);
        return new ActionSheetViewHolder(contentView!);
    }

    public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
    {
        IActionSheetButton item = _items[position];
        if (holder is not ActionSheetViewHolder viewHolder)
            return;

        viewHolder.ButtonView!.Text = item.Text;
        // The handler from the holder's previous bind is removed first, so a reused holder keeps
        // only the handler of its current position.
        if (viewHolder.ClickHandler != null)
            viewHolder.ButtonView.Click -= viewHolder.ClickHandler;
        // The lambda captures this position's item, so its Action runs first and the dismiss
        // callback follows. An item without an Action, such as a cancel entry, only dismisses.
        viewHolder.ClickHandler = (_, _) =>
        {
            item.Action?.Invoke();
            _dismissAction?.Invoke();
        };
        viewHolder.ButtonView.Click += viewHolder.ClickHandler;
        viewHolder.ButtonView.SetTextColor(global::Android.Content.Res.ColorStateList.ValueOf(
            (item.IsSelected ? Color.FromArgb("#2C98F0") : ColorsConstants.DarkBlueColor).ToPlatform()));
        // Selected items get text size 20 and all others 16, alongside the distinct colour set
        // above.
        viewHolder.ButtonView.TextSize = item.IsSelected ? 20 : 16;
    }

    public override int ItemCount => _items.Count;
}
