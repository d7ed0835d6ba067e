namespace veldeRen.Views.Ride;
using veldeRen.Classes.Base;
using veldeRen.ViewModels;
using Microsoft.Maui.Controls;

public partial class RideInProgress : VeldeRenPanelPage
{
}
