/*
 * Keeps an Entry's text a comma-decimal number with at most two decimal digits. The static
 * TextChanged handler unsubscribes itself before rewriting Text and resubscribes on every exit
 * path, so its own edits don't re-enter it. It treats the last character of the text as the one
 * just typed.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Components.MAUI.Settings;
using Microsoft.Maui.Controls;

namespace Components.MAUI.Behaviors;

public class EntryFormatBehavior : Behavior<Entry>
{
    public int DecimalPlaces { get; set; }

    protected override void OnAttachedTo([NotNull] Entry bindable)
    {
        base.OnAttachedTo(bindable);
        bindable.TextChanged += OnEntryTextChanged;
    }

    protected override void OnDetachingFrom([NotNull] Entry bindable)
    {
        base.OnDetachingFrom(bindable);
        bindable.TextChanged -= OnEntryTextChanged;
    }

    static void OnEntryTextChanged(object? sender, TextChangedEventArgs e)
    {
        if (sender is not Entry entry)
            return;

        if (e.NewTextValue is null)
            return;

        entry.TextChanged -= OnEntryTextChanged;

        if (e.NewTextValue.Length == 0)
        {
            entry.TextChanged += OnEntryTextChanged;
            return;
        }

        char newlyInsertedChar = e.NewTextValue[^1];

        // A lone ',' or '.' as the first character is cleared.
        bool firstCharIsSeparator = entry.Text.Length is 1 && newlyInsertedChar is ',' or '.';

        if (firstCharIsSeparator)
        {
            entry.Text = string.Empty;
            entry.TextChanged += OnEntryTextChanged;
            return;
        }

        // A leading zero not followed by a separator is dropped, so "05" becomes "5" while "0,5"
        // stays.
        if (e.NewTextValue[0] is '0'
            && e.NewTextValue.Length > 1
            && e.NewTextValue[1] is not (',' or '.'))
        {
            entry.Text = e.NewTextValue.Substring(1, e.NewTextValue.Length - 1);
            entry.TextChanged += OnEntryTextChanged;
            return;
        }

        switch (newlyInsertedChar)
        {
            case '.':
                // Periods become commas, and a second comma produced this way is removed from the
                // end.
                entry.Text = entry.Text.Replace(".", ",", Settings.Settings.StringComparisonType);
                if (entry.Text.Count(x => x is ',') > 1)
                    entry.Text = entry.Text.Remove(entry.Text.Length - 1);
                entry.TextChanged += OnEntryTextChanged;
                return;
            case ',':
                if (e.NewTextValue.Count(x => x is ',') > 1)
                {
                    entry.Text = entry.Text.Remove(entry.Text.Length - 1);
                    entry.TextChanged += OnEntryTextChanged;
                    return;
                }

                break;
        }

        // Truncation is skipped right after a comma is typed, which leaves room to enter decimals.
        if (!string.IsNullOrEmpty(entry.Text)
            && entry.Text.Last() != ',')
        {
            entry.Text = FormatText(entry.Text);
        }

        entry.TextChanged += OnEntryTextChanged;
    }

    static string FormatText(string text)
    {
        text = text.Replace('.', ',');

        if (!text.Contains(',', Settings.Settings.StringComparisonType))
            return text;

        string[] splitted = text.Split(',');

        if (splitted.Length <= 1)
            return text;

        string afterDot = splitted[1];

        // Only the part after the first comma is measured. For "12,345" that part has 3 digits, so
        // 1 character is removed, giving "12,34".
        if (afterDot.Length > 2)
        {
            text = text.Remove(text.Length - (afterDot.Length - 2));
        }

        return text;
    }
}
