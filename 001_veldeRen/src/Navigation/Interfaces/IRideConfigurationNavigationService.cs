/*
 * Declares one asynchronous, parameterless navigation call, GoToRideConfiguration.
 */
using System.Threading.Tasks;

namespace veldeRen.Navigation.Interfaces
{
	public interface IRideConfigurationNavigationService
	{
		Task GoToRideConfiguration();
	}
}
