/*
 * Limits what can be typed into an Android Entry's native EditText to the characters in
 * AllowedCharacters, and adds a DecimalInputFilter built from the Entry's MaxLength. Attaching
 * installs both; detaching disposes the filter and clears the listener and filters.
 */
using Android.Text;
using Android.Text.Method;
using Microsoft.Maui.Controls;

namespace Components.MAUI.Behaviors;

public class AllowedCharactersBehavior : PlatformBehavior<Entry, Android.Widget.EditText>, IDisposable
{
    private bool _disposed;
    private DecimalInputFilter? _decimalInputFilter;

    public string AllowedCharacters { get; set; } = null!;

    protected override void OnAttachedTo(Entry? bindable, Android.Widget.EditText platformView)
    {
        base.OnAttachedTo(bindable, platformView);

        if (bindable != null)
        {
            _decimalInputFilter = new DecimalInputFilter(platformView, bindable.MaxLength);

            // The key listener is built from AllowedCharacters only at attach time, so it must be
            // set beforehand; changes made later are not applied.
            platformView.KeyListener = DigitsKeyListener.GetInstance(AllowedCharacters);
            platformView.SetFilters([_decimalInputFilter]);
        }
    }

    protected override void OnDetachedFrom(Entry? bindable, Android.Widget.EditText platformView)
    {
        base.OnDetachedFrom(bindable, platformView);

        _decimalInputFilter?.Dispose();

        platformView.KeyListener = null;
        platformView.SetFilters([]);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        // This guard stops a second Dispose call from disposing the filter again.
        if (_disposed) return;

        if (disposing)
        {
            _decimalInputFilter?.Dispose();
        }

        _disposed = true;
    }
}
