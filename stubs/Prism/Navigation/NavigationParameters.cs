// Stand-in for Prism.Navigation.NavigationParameters (Prism.Core).
using Prism.Common;

namespace Prism.Navigation;

public class NavigationParameters : ParametersBase, INavigationParameters
{
}
