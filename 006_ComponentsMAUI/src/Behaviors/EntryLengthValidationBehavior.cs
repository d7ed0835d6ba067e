/*
 * Refuses text longer than MaxLength by restoring the previous text. The handler detaches itself
 * during the restore so the restore doesn't re-enter it.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui.Controls;

namespace Components.MAUI.Behaviors;

public class EntryLengthValidationBehavior : Behavior<Entry>
{
    public int MaxLength { get; set; }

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

    void OnEntryTextChanged(object? sender, TextChangedEventArgs e)
    {
        if (sender is not Entry entry)
            return;

        // Null text counts as length 0. With MaxLength left at 0, any non-empty text is reverted.
        if ((entry.Text?.Length ?? 0) <= MaxLength)
            return;

        entry.TextChanged -= OnEntryTextChanged;
        entry.Text = e.OldTextValue;
        entry.TextChanged += OnEntryTextChanged;
    }
}
