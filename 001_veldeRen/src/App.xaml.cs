/*
 * MAUI application root that reports foreground and background transitions to an injected status
 * provider: sleeping sets its background flag to true, and resuming sets it to false.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts.Providers;

namespace veldeRen;

[ExcludeFromCodeCoverage]
public partial class App : Microsoft.Maui.Controls.Application
{
    private readonly IBackgroundStatusProvider _backgroundStatusProvider;

    public App(IBackgroundStatusProvider backgroundStatusProvider)
    {
        _backgroundStatusProvider = backgroundStatusProvider;
        InitializeComponent();
    }

    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnResume()
    {
        base.OnResume();
        // OnStart never touches the flag, so until the first sleep its value is whatever the
        // provider starts with.
        _backgroundStatusProvider.SetBackgroundProcessStatus(false);
    }

    protected override void OnSleep()
    {
        base.OnSleep();
        _backgroundStatusProvider.SetBackgroundProcessStatus(true);
    }
}
