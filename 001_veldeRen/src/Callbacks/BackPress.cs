/*
 * Handles the Android back gesture for an activity. If the page behavior service supplies a back
 * action, that action replaces the default. Otherwise the activity's own back handling runs, and
 * any exception it throws is logged and swallowed. Both services are resolved from the Prism
 * container when the callback is constructed.
 */
using System.Diagnostics.CodeAnalysis;
using Android.App;
using AndroidX.Activity;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Services.Interfaces;
using Prism.Ioc;

namespace veldeRen.Callbacks;

[ExcludeFromCodeCoverage(Justification = "Not real unit testable - Android native code")]
public class BackPress : OnBackPressedCallback
{
    private Activity _activity;
    private readonly IPageBehaviorService _pageBehaviorService;
    private readonly ILoggingService _loggingService;
       
    /// <summary>
    /// Passing true registers the callback as enabled, so it intercepts back presses from the
    /// moment it is added.
    /// </summary>
    public BackPress(Activity activity) : base(true)
    {
        _activity = activity;
        _pageBehaviorService = IContainerProviderExtensions.Resolve<IPageBehaviorService>(Prism.Ioc.ContainerLocator.Current);
        _loggingService = IContainerProviderExtensions.Resolve<ILoggingService>(Prism.Ioc.ContainerLocator.Current);
    }
        
    public override void HandleOnBackPressed()
    {
        var possibleBackNavigationAct = _pageBehaviorService.GetCurrentBackButtonAction();
        if (possibleBackNavigationAct != null)
        {
            possibleBackNavigationAct();
        }
        else
        {
            try
            {
                // MainActivity is sent to its OnBackPressedBase entry point. Any other activity
                // uses the platform OnBackPressed.
                if (_activity is MainActivity mainActivityAct)
                {
                    mainActivityAct.OnBackPressedBase();
                }
                else
                {
                    _activity.OnBackPressed();
                }
            }
            catch (Exception ex)
            {
                // Nothing is rethrown, so a failing default back press does not crash the app.
                _loggingService?.LogError(ex, "Android OnBackPressed exception has been silently caught.");
            }
        }
    }
}
