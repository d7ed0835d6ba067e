/*
 * Takes one ride from the navigation parameters in Initialize and derives two display flags from
 * its type. The setter raises change notifications for both flags, so bindings refresh whenever
 * the ride is replaced.
 */
using Prism.Navigation;
using veldeRen.Classes.Base;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.RideHistory;

namespace veldeRen.ViewModels.RideHistory;

/// <summary>
/// Details of one past ride, given as the "RideHistoryModel" navigation parameter.
/// </summary>
public class RideHistoryDetailsVM : VeldeRenBindableBase
{
    private RideHistoryModel _rideHistoryModel;

    public RideHistoryModel RideHistoryModel
    {
        get => _rideHistoryModel;
        set
        {
            SetProperty(ref _rideHistoryModel, value);
            RaisePropertyChanged(nameof(IsTolled));
            RaisePropertyChanged(nameof(IsSent));
        }
    }

    /// <summary>
    /// Mixed counts as both tolled and sent. With a null ride the pattern match fails, so both
    /// flags are false.
    /// </summary>
    public bool IsTolled => RideHistoryModel?.Type is RideConfigurationType.Tolled or RideConfigurationType.Mixed;

    public bool IsSent => RideHistoryModel?.Type is RideConfigurationType.Sent or RideConfigurationType.Mixed;

    public override void Initialize(INavigationParameters parameters)
    {
        RideHistoryModel = parameters.GetValue<RideHistoryModel>(nameof(RideHistoryModel));

        base.Initialize(parameters);
    }
}
