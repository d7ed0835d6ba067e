/*
 * Drives a PinPad through its own buttons while it is bound to a small view model. It checks the
 * PIN the model receives, the single submit, and the dot display after the model clears the PIN. A
 * same-thread dispatcher is installed for each test so that bound values change synchronously.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Components.MAUI;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;

namespace veldeRen.Tests.Components;

public class PinPadTests
{
    private sealed class PinVM : INotifyPropertyChanged
    {
        private string? _pin;
        public event PropertyChangedEventHandler? PropertyChanged;
        public List<string?> Submitted { get; } = new();
        public Command SubmitCommand { get; }

        public PinVM() => SubmitCommand = new Command(() => Submitted.Add(Pin));

        public string? Pin
        {
            get => _pin;
            // Raising PropertyChanged lets the binding carry a value the test sets, such as the
            // clearing to empty, back into the pad.
            set { _pin = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Pin))); }
        }
    }

    /// <summary>The UI thread of the test: a changed bound value is passed on at once.</summary>
    private sealed class SameThreadDispatcher : IDispatcher, IDispatcherProvider
    {
        public bool IsDispatchRequired => false;
        public bool Dispatch(Action action) { action(); return true; }
        public bool DispatchDelayed(TimeSpan delay, Action action) { action(); return true; }
        public IDispatcherTimer CreateTimer() => throw new NotSupportedException();
        public IDispatcher GetForCurrentThread() => this;
    }

    /// <summary>
    /// xUnit builds a new instance per test, so each test sets the static dispatcher before any
    /// control is created.
    /// </summary>
    public PinPadTests() => DispatcherProvider.SetCurrent(new SameThreadDispatcher());

    /// <summary>
    /// Single throws when no button, or more than one, shows the key; SendClicked fires the button
    /// as a tap would.
    /// </summary>
    private static void Press(PinPad pad, string key) =>
        ((IButtonController)pad.GetVisualTreeDescendants().OfType<Button>().Single(b => b.Text == key)).SendClicked();

    [Fact]
    public void Pin_pad_gives_its_digits_in_order_submits_at_four_and_clears()
    {
        var vm = new PinVM();
        var pad = new PinPad { BindingContext = vm };
        pad.SetBinding(PinPad.PinProperty, nameof(PinVM.Pin));
        pad.SetBinding(PinPad.PinSubmitCommandProperty, nameof(PinVM.SubmitCommand));

        // Traced: 7, 73, back to 7, 70, 701, then 7019 submits; the fifth digit 5 leaves the
        // four-digit PIN unchanged.
        foreach (var key in new[] { "7", "3", "⌫", "0", "1", "9", "5" })
            Press(pad, key);

        Assert.Equal("7019", vm.Pin);
        Assert.Equal(new[] { "7019" }, vm.Submitted);

        vm.Pin = string.Empty;
        Press(pad, "2");
        Assert.Equal("2", vm.Pin);
        // One entered digit of four shows as one filled dot and three empty ones.
        Assert.Contains(pad.GetVisualTreeDescendants().OfType<Label>(), l => l.Text == "●○○○");
    }
}
