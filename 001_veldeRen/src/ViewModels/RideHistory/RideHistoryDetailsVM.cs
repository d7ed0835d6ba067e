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
    private bool _isTolled;
    private bool _isSent;

    public RideHistoryModel RideHistoryModel
    {
        get => _rideHistoryModel;
        set => SetProperty(ref _rideHistoryModel, value);
    }

    public bool IsTolled
    {
        get => _isTolled;
        set => SetProperty(ref _isTolled, value);
    }

    public bool IsSent
    {
        get => _isSent;
        set => SetProperty(ref _isSent, value);
    }

    public override void Initialize(INavigationParameters parameters)
    {
        RideHistoryModel = parameters.GetValue<RideHistoryModel>(nameof(RideHistoryModel));
        IsTolled = RideHistoryModel?.Type is RideConfigurationType.Tolled or RideConfigurationType.Mixed;
        IsSent = RideHistoryModel?.Type is RideConfigurationType.Sent or RideConfigurationType.Mixed;

        base.Initialize(parameters);
    }
}
