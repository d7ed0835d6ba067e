/*
 * Binds the ride-in-progress page to its view model, and on navigating away calls
 * AudioService.StopSound only when RideRequestVolume is above zero.
 */
using veldeRen.ViewModels.Ride;

namespace veldeRen.Views.Ride;

public partial class RideInProgress
{
    public RideInProgress(RideInProgressVM vm)
    {
        InitializeComponent();
        BindingContext = vm;
    }

    protected override async Task OnNavigatedFrom()
    {
        // A volume of zero or below skips StopSound.
        if (RideRequestVolume >0)
        {
            AudioService.StopSound();
        }

        await base.OnNavigatedFrom();
    }
}
