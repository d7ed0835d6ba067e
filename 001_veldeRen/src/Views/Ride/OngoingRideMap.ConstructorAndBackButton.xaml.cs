/*
 * Sets up the ongoing-ride map page: the constructor loads the XAML, adds map control templates,
 * binds the given view model and resolves a map manager from the container, while the back-button
 * override leaves default back handling in place.
 */
using veldeRen.Classes.Behavior.CardView;
using veldeRen.Classes.Technical.Constants;
using veldeRen.Classes.Technical.Constants.AnimationsParameters;
using veldeRen.Classes.Technical.Controllers;
using veldeRen.Enums;
using veldeRen.Events;
using veldeRen.Events.Ride;
using veldeRen.Manager.Firebase.Analytics;
using veldeRen.Repository.Managers;
using veldeRen.Technical.Controllers;
using veldeRen.ViewModels.Ride;
using Microsoft.Maui.Controls.Maps;
using Color = Microsoft.Maui.Graphics.Color;
using MGS = Microsoft.Maui.Graphics.Shapes;
using CBehavior = veldeRen.Classes.Behavior.CardView;
using Map = Microsoft.Maui.Controls.Maps.Map;
using AnimationType = veldeRen.Enums.AnimationType;

namespace veldeRen.Views.Ride;

public partial class OngoingRideMap
{
    public OngoingRideMap(OngoingRideMapModel viewModel)
    {
        // Creates the XAML-declared elements, so later steps can reach them.
        InitializeComponent();

        AddMapControlTemplates();

        BindingContext = viewModel;
        _mapManager = Container.Resolve<IMapManager>();
    }

    protected override bool OnBackButtonPressed()
    {
        // Returning false lets MAUI run its default back navigation; true would cancel it.
        return false;
    }
}
