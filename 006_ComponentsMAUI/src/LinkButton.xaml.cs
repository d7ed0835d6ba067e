/*
 * A label that acts as a hyperlink: a tap gesture added in the constructor opens Url with the
 * platform launcher.
 */
using System.Diagnostics.CodeAnalysis;

namespace Components.MAUI;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class LinkButton : Label
{
    public static readonly BindableProperty UrlProperty =
      BindableProperty.Create(
        nameof(Url),
        typeof(string),
        typeof(LinkButton),
        null,
        BindingMode.TwoWay,
        propertyChanged: null);

    public string Url
    {
        get => (string)GetValue(UrlProperty);
        set => SetValue(UrlProperty, value);
    }

    public LinkButton()
    {
        InitializeComponent();
        // The gesture is added after InitializeComponent, so it sits alongside any recognizers the
        // XAML declares.
        GestureRecognizers.Add(new TapGestureRecognizer()
        {
            Command = new Command(async () =>
            {
                // Url is read at tap time, so later binding changes take effect without rebuilding
                // the command.
                if (Uri.IsWellFormedUriString(Url, UriKind.Absolute))
                {
                    // Only absolute strings pass the check above, so relative ones are ignored
                    // like malformed ones.
                    await Launcher.OpenAsync(Url);
                }
            })
        });
    }
}
