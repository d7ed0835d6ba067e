// Stand-in for the phone (Android host): what the phone's screen shows, as text. It walks the current page's
// visual tree (and the open popups, snackbars and dialogs over it), numbers what can be tapped or typed into,
// and acts on a number as a finger (tap) or the keyboard (type) would.
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Input;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using AView = Android.Views.View;

namespace Phone;

public sealed class Screen
{
    private sealed record Control(string Text, Func<bool> Enabled, Action? Tap, Action<string>? Type, InputView? Field = null);

    private static readonly ConditionalWeakTable<object, Dictionary<object, Element>> RowViews = new();
    private readonly List<Control> _controls = new();
    private readonly StringBuilder _out = new();

    /// <summary>Renders the screen, numbering its controls anew.</summary>
    public string Render(Microsoft.Maui.Controls.Window? window, Android.App.Activity? activity)
    {
        _controls.Clear();
        _out.Clear();
        var page = CurrentPage(window);
        if (page == null)
        {
            Line(0, "(no page shown)");
            return _out.ToString();
        }

        var stack = (page.Parent as NavigationPage)?.Navigation.NavigationStack.Count ?? 1;
        Line(0, $"=== screen: \"{page.Title}\" ({page.GetType().FullName}){(stack > 1 ? $" back stack {stack}" : string.Empty)} ===");
        foreach (var item in page.ToolbarItems)
            Add(1, $"toolbar \"{item.Text}\"", () => item.IsEnabled, () => ((IMenuItemController)item).Activate(), null);
        if (page is TabbedPage tabs)
        {
            foreach (var child in tabs.Children)
                Add(1, $"tab \"{child.Title}\"{(child == tabs.CurrentPage ? " (current)" : string.Empty)}", () => true, () => tabs.CurrentPage = child, null);
            page = tabs.CurrentPage;
        }
        Walk(page, 1);

        // The page's own controls stay numbered and tappable while a popup is open. On a real
        // phone the popup lies over the page and takes the touches that land on it.
        foreach (var popup in Mopups.Services.MopupService.Instance.PopupStack)
        {
            Line(0, $"--- popup: {popup.GetType().FullName} ---");
            Walk(popup, 1);
        }
        foreach (var popup in CommunityToolkit.Maui.Views.PopupExtensions.OpenPopups)
        {
            Line(0, $"--- popup: {popup.GetType().FullName} ---");
            if (popup.Content is Element content) Walk(content, 1);
        }
        foreach (var snackbar in CommunityToolkit.Maui.Alerts.Snackbar.Showing)
        {
            Line(0, "--- snackbar ---");
            Line(1, snackbar.Text);
            if (snackbar.Action is { } action)
                Add(1, $"button \"{snackbar.ActionButtonText}\"", () => true, () => { action(); snackbar.Dismiss(); }, null);
        }
        if (activity?.Window?.DecorView is { } decor)
            WalkAndroid(decor, inSnackbar: false);
        foreach (var dialog in Android.App.Dialog.ShowingDialogs)
        {
            Line(0, $"--- dialog: {dialog.GetType().Name}{(dialog is AndroidX.AppCompat.App.AlertDialog { Title: { } title } ? $" \"{title}\"" : string.Empty)} ---");
            if (dialog.ContentView is { } view) WalkAndroid(view, inSnackbar: true);
        }
        // Windows the app added over other apps through the window manager (the floating bubble).
        if (Android.App.Application.Context.GetSystemService(Android.Content.Context.WindowService) is Android.Views.WindowManager overlays)
            foreach (var floating in overlays.Views.Keys)
            {
                Line(0, "--- floating window ---");
                WalkFloating(floating);
            }
        var tray = Plugin.LocalNotification.LocalNotificationCenter.Current.GetDeliveredNotificationList().Result;
        if (tray.Count > 0)
        {
            Line(0, "--- notification tray ---");
            foreach (var notification in tray)
                Add(1, $"notification \"{notification.Title}\": \"{notification.Description}\"", () => true, () => TapNotification(notification), null);
        }
        Line(0, "=== end ===");
        return _out.ToString();
    }

    /// <summary>What a tap on a notification does first: the phone brings the app to the front.</summary>
    public Action? BringToFront { get; set; }

    /// <summary>A tap on a notification in the tray: the app comes to the front and hears of the tap.</summary>
    private void TapNotification(Plugin.LocalNotification.NotificationRequest notification)
    {
        BringToFront?.Invoke();
        Plugin.LocalNotification.LocalNotificationCenter.Current.OnNotificationActionTapped(
            new Plugin.LocalNotification.EventArgs.NotificationActionEventArgs { Request = notification });
    }

    /// <summary>Taps control N; an error text when it can't be tapped.</summary>
    public string? Tap(int number) => Act(number, control => control.Tap is { } tap ? Run(tap) : "it can't be tapped");

    /// <summary>
    /// Typing replaces the whole text at once and needs no focus first. The phone's keyboard
    /// instead enters characters one at a time at the caret of the focused field.
    /// </summary>
    public string? Type(int number, string text) => Act(number, control => control.Type is { } type ? Run(() => type(text)) : "it can't be typed into");

    private string? Act(int number, Func<Control, string?> act)
    {
        if (number < 1 || number > _controls.Count) return $"no control {number}";
        var control = _controls[number - 1];
        if (!control.Enabled()) return "it is disabled";
        // A finger or the keyboard on another control takes the focus from the focused field.
        if (_controls.FirstOrDefault(other => other.Field is { IsFocused: true })?.Field is { } focused && focused != control.Field)
            focused.Unfocus();
        return act(control);
    }

    private static string? Run(Action action)
    {
        action();
        return null;
    }

    private static Page? CurrentPage(Microsoft.Maui.Controls.Window? window)
    {
        Page? page = window?.Navigation.ModalStack.LastOrDefault() ?? window?.Page;
        while (true)
        {
            switch (page)
            {
                case NavigationPage navigation when navigation.CurrentPage != null:
                    page = navigation.CurrentPage;
                    break;
                case FlyoutPage flyout when flyout.Detail != null:
                    page = flyout.Detail;
                    break;
                default:
                    return page;
            }
        }
    }

    private void Line(int depth, string text) => _out.Append(' ', depth * 2).AppendLine(text);

    private void Add(int depth, string text, Func<bool> enabled, Action? tap, Action<string>? type, InputView? field = null)
    {
        _controls.Add(new Control(text, enabled, tap, type, field));
        Line(depth, $"[{_controls.Count}] {text}{(enabled() ? string.Empty : " (disabled)")}");
    }

    /// <summary>
    /// Every visible element is listed wherever it lies, unlike a real phone, where a finger
    /// reaches only what is drawn on top and inside the screen's bounds. Overlap, clipping and
    /// scroll position are not checked here.
    /// </summary>
    private void Walk(Element element, int depth)
    {
        if (element is VisualElement { IsVisible: false })
            return;

        switch (element)
        {
            case Button button:
                Add(depth, $"button \"{Describe(button, button.Text)}\"", () => button.IsEnabled, () => Press(button), null);
                return;
            case ImageButton imageButton:
                Add(depth, $"button \"{Describe(imageButton, null)}\"", () => imageButton.IsEnabled, () => Press(imageButton), null);
                return;
            case InputView input:
                var shown = input is Entry { IsPassword: true } ? new string('•', input.Text?.Length ?? 0) : input.Text;
                Add(depth, $"{(input is Editor ? "editor" : "entry")} \"{input.Placeholder}\": \"{shown}\"", () => input.IsEnabled && !input.IsReadOnly, () => input.Focus(), text => input.Text = text, input);
                return;
            case Switch toggle:
                Add(depth, $"switch {(toggle.IsToggled ? "on" : "off")}", () => toggle.IsEnabled, () => toggle.IsToggled = !toggle.IsToggled, null);
                return;
            case CheckBox checkBox:
                Add(depth, $"checkbox {(checkBox.IsChecked ? "[x]" : "[ ]")}", () => checkBox.IsEnabled, () => checkBox.IsChecked = !checkBox.IsChecked, null);
                return;
            case RadioButton radio:
                Add(depth, $"radio {(radio.IsChecked ? "(o)" : "( )")} \"{radio.Content}\"", () => radio.IsEnabled, () => radio.IsChecked = true, null);
                return;
            case Picker picker:
                Add(depth, $"picker \"{picker.Title}\": \"{picker.SelectedItem}\" of {string.Join(" / ", picker.Items)}", () => picker.IsEnabled, null,
                    text => picker.SelectedIndex = int.TryParse(text, out var index) ? index : picker.Items.IndexOf(text));
                return;
            case DatePicker datePicker:
                Add(depth, $"date \"{datePicker.Date:dd.MM.yyyy}\" ({datePicker.MinimumDate:dd.MM.yyyy} to {datePicker.MaximumDate:dd.MM.yyyy})", () => datePicker.IsEnabled, null,
                    text => datePicker.Date = DateTime.ParseExact(text, "dd.MM.yyyy", System.Globalization.CultureInfo.InvariantCulture));
                return;
            case Microsoft.Maui.Controls.WebView web:
                // Only the page's address or HTML source is printed. The web page itself is
                // neither drawn nor walked, so nothing inside it can be tapped here, unlike on a
                // phone.
                Line(depth, $"web page: {(web.Source as UrlWebViewSource)?.Url ?? (web.Source as HtmlWebViewSource)?.Html}");
                return;
            case Microsoft.Maui.Controls.Maps.Map map:
                Line(depth, map.VisibleRegion is { } region
                    ? FormattableString.Invariant($"map at {region.Center.Latitude:0.####}, {region.Center.Longitude:0.####} ({region.LatitudeDegrees:0.##}° x {region.LongitudeDegrees:0.##}°):")
                    : "map:");
                foreach (var pin in map.Pins)
                    Line(depth + 1, FormattableString.Invariant($"pin \"{pin.Label}\" at {pin.Location?.Latitude:0.####}, {pin.Location?.Longitude:0.####}"));
                return;
            case ActivityIndicator { IsRunning: true }:
                Line(depth, "(busy)");
                return;
            case ItemsView items:
                WalkItems(items, items.ItemsSource, items.ItemTemplate, depth, items is SelectableItemsView selectable ? selectable : null);
                return;
#pragma warning disable CS0618 // ListView is obsolete in MAUI 10, the app still uses it
            case ListView list:
                WalkItems(list, list.ItemsSource, list.ItemTemplate, depth, null);
                return;
#pragma warning restore CS0618
        }

        if (element is View view && TapRecognizer(view) is { } recognizer)
        {
            var inner = Texts(view);
            if (HasControls(view))
            {
                Add(depth, $"tap area {view.GetType().Name}", () => view.IsEnabled, () => SendTapped(recognizer, view), null);
            }
            else
            {
                var badge = view is Components.MAUI.IconButton { BadgeText: { Length: > 0 } badgeText } ? $" (badge {badgeText})" : string.Empty;
                Add(depth, $"{view.GetType().Name} \"{Describe(view, string.Join(" | ", inner))}\"{badge}", () => view.IsEnabled, () => SendTapped(recognizer, view), null);
                return;
            }
        }

        if (element is Label label)
        {
            WalkLabel(label, depth);
            return;
        }

        foreach (var child in ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>())
            Walk(child, depth);
    }

    private void WalkLabel(Label label, int depth)
    {
        var text = label.FormattedText is { } formatted ? string.Concat(formatted.Spans.Select(span => span.Text)) : label.Text;
        if (!string.IsNullOrWhiteSpace(text))
            Line(depth, text.Trim());
        foreach (var span in label.FormattedText?.Spans ?? Enumerable.Empty<Span>())
        {
            if (span.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is { } spanTap)
                Add(depth, $"link \"{span.Text}\"", () => label.IsEnabled, () => SendTapped(spanTap, label), null);
        }
    }

    /// <summary>A list: each item is drawn from its template, bound to the item, as the list would show it.</summary>
    private void WalkItems(Element list, IEnumerable? source, DataTemplate? template, int depth, SelectableItemsView? selectable)
    {
        // Every item gets a row, not only those a real list would show within its bounds. So rows
        // that would be off-screen are listed and tappable without scrolling.
        var items = source?.Cast<object>().ToList() ?? new List<object>();
        if (items.Count == 0)
        {
            if (list is ItemsView { EmptyView: { } empty } itemsView)
            {
                if (empty is Element emptyElement) Walk(emptyElement, depth);
                else if (Row(list, itemsView.EmptyViewTemplate, empty) is { } emptyRow) Walk(emptyRow, depth);
                else Line(depth, empty.ToString() ?? string.Empty);
            }
            return;
        }

        // A grouped list shows each group's header, then the group's items.
        DataTemplate? headerTemplate = list switch
        {
            GroupableItemsView { IsGrouped: true } grouped => grouped.GroupHeaderTemplate,
#pragma warning disable CS0618
            ListView { IsGroupingEnabled: true } groupedList => groupedList.GroupHeaderTemplate,
#pragma warning restore CS0618
            _ => null,
        };
        bool isGrouped = list is GroupableItemsView { IsGrouped: true }
#pragma warning disable CS0618
            || list is ListView { IsGroupingEnabled: true };
#pragma warning restore CS0618
        var entries = isGrouped
            ? items.SelectMany(group => (group as IEnumerable)?.Cast<object>().Prepend(new GroupHeader(group)) ?? new object[] { new GroupHeader(group) }).ToList()
            : items;

        Line(depth, $"list ({entries.Count(entry => entry is not GroupHeader)} items):");
        int index = 0;
        foreach (var item in entries)
        {
            if (item is GroupHeader header)
            {
                var headerRow = Row(list, headerTemplate, header.Group);
                Line(depth + 1, $"# {(headerRow == null ? header.Group.ToString() : string.Join(" | ", Texts(headerRow)))}");
                continue;
            }
            var row = Row(list, template, item);
            var rowIndex = index++;
            Action? tap = null;
            if (selectable is { SelectionMode: SelectionMode.Single })
                tap = () => selectable.SelectedItem = item;
            else if (selectable is { SelectionMode: SelectionMode.Multiple })
                tap = () => selectable.SelectedItems.Add(item);
#pragma warning disable CS0618
            else if (list is ListView listView && row?.Parent is Cell cell)
                tap = () => listView.NotifyRowTapped(rowIndex, cell);
#pragma warning restore CS0618

            var text = row == null ? item.ToString() ?? string.Empty : string.Join(" | ", Texts(row));
            if (row == null || !HasControls(row))
            {
                // A row whose own view takes taps (its template's gesture) is tapped there.
                if (tap == null && row != null && TapRecognizer(row) is { } rowTap)
                    tap = () => SendTapped(rowTap, row);
                if (tap != null) Add(depth + 1, $"item \"{text}\"{Selected(selectable, item)}", () => true, tap, null);
                else Line(depth + 1, $"- {text}");
                continue;
            }

            if (tap != null) Add(depth + 1, $"item{Selected(selectable, item)}:", () => true, tap, null);
            Walk(row, tap != null ? depth + 2 : depth + 1);
        }
    }

    private static string Selected(SelectableItemsView? list, object item) =>
        list != null && (Equals(list.SelectedItem, item) || list.SelectedItems?.Contains(item) == true) ? " (selected)" : string.Empty;

    private sealed record GroupHeader(object Group);

    /// <summary>The view a template makes for an item, kept per list and item so it keeps its state between screens.</summary>
    private static View? Row(Element list, DataTemplate? template, object item)
    {
        if (template == null) return null;
        // Each item keeps its own row view for as long as the list lives. A real list instead
        // reuses row views for the items that scroll into view, so state left in a row would not
        // follow the item.
        var rows = RowViews.GetOrCreateValue(list);
        if (rows.TryGetValue(item, out var made)) return made as View;

        if (template is DataTemplateSelector selector)
            template = selector.SelectTemplate(item, list);
        var content = template?.CreateContent();
        View? view = content switch
        {
            ViewCell cell => cell.View,
            View plain => plain,
            _ => null,
        };
        if (content is BindableObject bindable)
            bindable.BindingContext = item;
        if (content is Element element)
            element.Parent = list;
        if (view != null) rows[item] = view;
        return view;
    }

    private static List<string> Texts(Element element)
    {
        var texts = new List<string>();
        void Collect(Element e)
        {
            if (e is VisualElement { IsVisible: false }) return;
            var text = e switch
            {
                Label label => label.FormattedText is { } f ? string.Concat(f.Spans.Select(s => s.Text)) : label.Text,
                Button button => button.Text,
                InputView input => input.Text,
                _ => null,
            };
            if (!string.IsNullOrWhiteSpace(text)) texts.Add(text.Trim());
            foreach (var child in ((IVisualTreeElement)e).GetVisualChildren().OfType<Element>())
                Collect(child);
        }
        Collect(element);
        return texts;
    }

    private static bool HasControls(Element element) =>
        ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>().Any(child =>
            child is not VisualElement { IsVisible: false }
            && (child is Button or ImageButton or InputView or Switch or CheckBox or RadioButton or Picker or ItemsView
                || child is View view && TapRecognizer(view) != null
                || HasControls(child)));

    private static TapGestureRecognizer? TapRecognizer(View view) => view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();

    private static string Describe(VisualElement element, string? text) =>
        new[] { text, SemanticProperties.GetDescription(element), AutomationProperties.GetName(element), element.AutomationId }
            .FirstOrDefault(name => !string.IsNullOrWhiteSpace(name)) ?? string.Empty;

    /// <summary>A finger on a button: down, up, click.</summary>
    private static void Press(IButton button)
    {
        // Down, up and click come straight after one another, with no touch events and no time
        // between them, unlike a finger on the glass.
        button.Pressed();
        button.Released();
        button.Clicked();
    }

    private static void SendTapped(TapGestureRecognizer recognizer, View view) =>
        typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)!
            .Invoke(recognizer, new object?[] { view, null });

    /// <summary>Android views over the page: the snackbars (and a dialog's content), their texts and clickable views.</summary>
    private void WalkAndroid(AView view, bool inSnackbar)
    {
        if (view.Visibility != Android.Views.ViewStates.Visible) return;
        if (!inSnackbar && view is Google.Android.Material.Snackbar.Snackbar.SnackbarLayout)
        {
            Line(0, "--- snackbar ---");
            inSnackbar = true;
        }
        if (inSnackbar)
        {
            if (Clicks(view))
                Add(1, $"button \"{(view as Android.Widget.TextView)?.Text ?? view.ContentDescription ?? view.GetType().Name}\"", () => view.Enabled, () => view.PerformClick(), null);
            else if (view is Android.Widget.TextView { Text: { } text } && !string.IsNullOrWhiteSpace(text))
                Line(1, text);
        }
        if (view is Android.Views.ViewGroup group)
            foreach (var child in group.Children.ToList())
                WalkAndroid(child, inSnackbar);
    }

    /// <summary>A floating window's views: its buttons by resource name, with the colour of their shape background.</summary>
    private void WalkFloating(AView view)
    {
        if (view.Visibility != Android.Views.ViewStates.Visible) return;
        if (view is Android.Widget.ImageButton button)
        {
            var name = typeof(_Microsoft.Android.Resource.Designer.ResourceConstant.Id).GetFields()
                .FirstOrDefault(field => field.GetRawConstantValue() is int id && id == button.Id)?.Name ?? button.ContentDescription;
            var colour = button.Background is Android.Graphics.Drawables.GradientDrawable shape ? ColourName(shape.Color) : null;
            Add(1, $"button \"{name}\"{(colour == null ? string.Empty : $" {colour}")}", () => button.Enabled, () => button.PerformClick(), null);
        }
        if (view is Android.Views.ViewGroup group)
            foreach (var child in group.Children.ToList())
                WalkFloating(child);
    }

    /// <summary>A colour by its name among MAUI's named colours, else as #AARRGGBB.</summary>
    private static string ColourName(Android.Graphics.Color colour) =>
        typeof(Microsoft.Maui.Graphics.Colors).GetFields(BindingFlags.Public | BindingFlags.Static)
            .FirstOrDefault(field => field.GetValue(null) is Microsoft.Maui.Graphics.Color named && named.ToInt() == colour.ToArgb())?.Name.ToLowerInvariant()
        ?? $"#{colour.ToArgb():X8}";

    private static bool Clicks(AView view) =>
        typeof(AView).GetField("Click", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(view) != null;
}
