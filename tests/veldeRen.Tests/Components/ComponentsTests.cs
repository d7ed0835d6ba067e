/*
 * Checks three parts of the component library against real Android and MAUI types. The
 * localization test plugs an app dictionary into the shared LocalizationResourceManager and
 * unplugs it in finally. The separator test switches CurrentCulture to pl-PL and drives the
 * Android input filter that the behavior installs. The dialog test presses the dialog's cancel
 * button.
 */
using System.Globalization;
using System.Resources;
using Android.App;
using Android.Widget;
using Components.MAUI.Behaviors;
using Components.MAUI.Interfaces;
using Components.MAUI.Localization;
using Components.MAUI.Services;
using Microsoft.Maui;

namespace veldeRen.Tests.Components;

public class ComponentsTests
{
    /// <summary>
    /// Serves only the keys in its dictionary and returns null for any other, whatever the culture,
    /// so a key it lacks is answered from the library's own texts.
    /// </summary>
    private sealed class AppDictionary(Dictionary<string, string> values) : ResourceManager
    {
        public override object? GetObject(string name, CultureInfo? culture) => values.GetValueOrDefault(name);
    }

    [Fact]
    public void Localization_takes_the_apps_text_before_its_own()
    {
        LocalizationResourceManager.AddClientAppDictionary(new AppDictionary(new() { ["Loading"] = "Ładowanie..." }));
        try
        {
            Assert.Equal("Ładowanie...", LocalizationResourceManager.Instance["Loading"]);
            Assert.Equal("Snackbar with message", LocalizationResourceManager.Instance["Accessiblity_Snackbar_Description"]);
        }
        finally
        {
            // Passing null unplugs the app dictionary; without this the static manager would keep
            // answering from it in later tests.
            LocalizationResourceManager.AddClientAppDictionary(null!);
        }
    }

    private sealed class AttachableSeparatorBehavior() : CultureInfoSeparatorBehavior()
    {
        /// <summary>
        /// Exposes the protected OnAttachedTo so the behavior can be attached to an Entry and an
        /// EditText without a running page.
        /// </summary>
        public void Attach(Microsoft.Maui.Controls.Entry entry, EditText editText) => OnAttachedTo(entry, editText);
    }

    [Fact]
    public void Amount_input_takes_one_culture_separator_and_keeps_to_its_length()
    {
        var previous = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("pl-PL");
        try
        {
            var editText = new EditText(null);
            new AttachableSeparatorBehavior().Attach(new Microsoft.Maui.Controls.Entry { MaxLength = 5 }, editText);
            var filter = editText.GetFilters().Single();
            string Type(string current, string typed)
            {
                editText.Text = current;
                // Android's InputFilter returns null to accept the typed text unchanged, so Type
                // maps null back to the typed text and any other result to what the filter puts in
                // its place.
                var result = filter.FilterFormatted(new Java.Lang.String(typed), 0, typed.Length, new Android.Text.SpannedString(current), current.Length, current.Length);
                return result?.ToString() ?? typed;
            }

            // In pl-PL the decimal separator is a comma: a typed dot becomes a comma, a second
            // separator is dropped, and a sixth character past MaxLength 5 is dropped.
            Assert.Equal(",", Type("12", "."));
            Assert.Equal("", Type("12,5", ","));
            Assert.Equal("", Type("12345", "6"));
            Assert.Equal("7", Type("12", "7"));
        }
        finally
        {
            CultureInfo.CurrentCulture = previous;
        }
    }

    [Fact]
    public void Dialog_shows_its_texts_and_cancel_closes_it()
    {
        var activity = new MauiAppCompatActivity();
        new Instrumentation().CallActivityOnCreate(activity, null);
        var cancelled = false;

        IDialog dialog = new DialogBuilderService().Build();
        dialog.Show(null!, "Koniec przejazdu", "Czy zakończyć?", "Tak", "Nie", (_, _) => { }, (_, _) => cancelled = true);

        var shown = Assert.Single(Dialog.ShowingDialogs);
        var views = ((Android.Views.ViewGroup)shown.ContentView!).Children;
        Assert.Contains(views.OfType<TextView>(), v => v.Text == "Koniec przejazdu");
        views.OfType<Button>().Single(b => b.Text == "Nie").PerformClick();

        Assert.True(cancelled);
        Assert.Empty(Dialog.ShowingDialogs);
        Assert.False(dialog.IsShowing);
    }
}
