using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts;
using veldeRen.Classes.Base;
using veldeRen.Navigation.Interfaces;

namespace veldeRen.Services;

[ExcludeFromCodeCoverage]
public class TimeConsumingOperationService(INavigationStackService navigationStackService) : ITimeConsumingOperationService
{
    /// <summary>
    /// Without a current VeldeRenPageBase the operation still runs, just with no loader.
    /// </summary>
    public async Task PerformWithLoader([NotNull] Func<Task> operation, bool hideLoaderOnFinish = true, int millisecondsDelay = 0)
    {
        var page = navigationStackService.GetCurrentPage();

        if (page is not VeldeRenPageBase basePage)
        {
            await operation();
            return;
        }

        basePage.LoaderVisible = true;

        // A zero delay still yields once, giving the page a chance to show the loader first.
        await Task.Delay(millisecondsDelay);

        // If the operation throws, the loader is hidden before the exception propagates.
        try
        {
            await operation();
        }
        catch
        {
            basePage.LoaderVisible = false;
            throw;
        }

        // Pass false when a follow-up step keeps the loader up and hides it itself.
        if (hideLoaderOnFinish)
        {
            basePage.LoaderVisible = false;
        }
    }
}
