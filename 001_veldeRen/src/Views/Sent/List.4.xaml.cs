using veldeRen.ViewModels.Sent;
using Prism.Navigation;

namespace veldeRen.Views.Sent;

public partial class List : Classes.Base.VeldeRenPage
{
}
