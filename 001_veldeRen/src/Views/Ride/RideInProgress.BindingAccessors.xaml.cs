/*
 * Holds static, null-tolerant read and write helpers for the RideInProgress page. Each helper
 * takes a RideInProgressVM and reaches one property, either directly on it or through RideService,
 * RideConfiguration or RideConfiguration.SENTConfig. Getters return a pair of the value and a flag
 * that is true only when the whole path could be walked. Setters write only when the path is
 * intact and otherwise do nothing. The Source and intermediate methods return the objects along
 * each path as plain objects.
 */
using veldeRen.Classes.Base;
using veldeRen.ViewModels.Ride;
using System.Collections.Generic;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Prism.Navigation;

namespace veldeRen.Views.Ride;

[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute]
public partial class RideInProgress : VeldeRenPanelPage
{
	/// <summary>
	/// Every member is private and static and keeps no state, so its result depends only on the
	/// view model passed in. Numbered variants such as Vehicle2 or IsWeightSectionVisible4 have the
	/// same body as their unnumbered twin and touch the same property.
	/// </summary>
	private sealed class BindingAccessors
	{
		/// <summary>
		/// The second tuple item tells a real null Title apart from a missing view model. A view
		/// model with a null Title gives (null, true), while a null view model gives (null, false).
		/// </summary>
		private static (string, bool) GetTitle(RideInProgressVM viewModel)
		{
			if (viewModel != null)
			{
				return (viewModel.Title, true);
			}

			// default for (string, bool) is (null, false), so callers must check the flag rather
			// than the string.
			return default;
		}

		/// <summary>
		/// A null view model makes this a silent no-op, with no exception and no change.
		/// </summary>
		private static void SetTitle(RideInProgressVM viewModel, string value)
		{
			if (viewModel != null)
			{
				viewModel.Title = value;
			}
		}

		/// <summary>
		/// Returns the root object of the Title path so a caller can tell which object owns the
		/// property. It returns null when given null.
		/// </summary>
		private static object TitleSource(RideInProgressVM viewModel)
		{
			return viewModel;
		}

		/// <summary>
		/// For a bool the default pair is (false, false). For example, a null view model yields
		/// (false, false), while a view model whose ShowSentVehicle is false yields (false, true).
		/// </summary>
		private static (bool, bool) GetShowSentVehicle(RideInProgressVM viewModel)
		{
			if (viewModel != null)
			{
				return (viewModel.ShowSentVehicle, true);
			}

			return default;
		}

		private static object ShowSentVehicleSource(RideInProgressVM viewModel)
		{
			return viewModel;
		}

		/// <summary>
		/// Only this getter and its setter touch SentVehicle. The flag is true whenever the view
		/// model exists, even if SentVehicle itself is null.
		/// </summary>
		private static (Model.Sent.SentVehicle, bool) GetSentVehicle(RideInProgressVM viewModel)
		{
			if (viewModel != null)
			{
				return (viewModel.SentVehicle, true);
			}

			return default;
		}

		private static void SetSentVehicle(RideInProgressVM viewModel, Model.Sent.SentVehicle value)
		{
			if (viewModel != null)
			{
				viewModel.SentVehicle = value;
			}
		}

		private static object SentVehicleSource(RideInProgressVM viewModel)
		{
			return viewModel;
		}

		/// <summary>
		/// Walks two levels, viewModel and then RideService. A null at either level ends in (false,
		/// false), so the flag reports whether both links were present.
		/// </summary>
		private static (bool, bool) GetTolledRideInProgress(RideInProgressVM viewModel)
		{
			// The null-conditional operator turns a null view model into a null rideService, so
			// one check below covers both missing links.
			var rideService = viewModel?.RideService;
			if (rideService != null)
			{
				return (rideService.TolledRideInProgress, true);
			}

			return default;
		}

		/// <summary>
		/// The write reaches the RideService object, not the view model. If RideService is null,
		/// the value is dropped without notice.
		/// </summary>
		private static void SetTolledRideInProgress(RideInProgressVM viewModel, bool value)
		{
			var rideService = viewModel?.RideService;
			if (rideService != null)
			{
				rideService.TolledRideInProgress = value;
			}
		}

		/// <summary>
		/// Returns the first object on the two-level path. TolledRideInProgressRideService gives
		/// the second.
		/// </summary>
		private static object TolledRideInProgressSource(RideInProgressVM viewModel)
		{
			return viewModel;
		}

		/// <summary>
		/// Unlike the getter and setter, this does not guard against null. viewModel must be
		/// non-null here, or the member access throws NullReferenceException.
		/// </summary>
		private static object TolledRideInProgressRideService(RideInProgressVM viewModel)
		{
			return viewModel.RideService;
		}

		/// <summary>
		/// Reads Vehicle through RideConfiguration. A null view model or a null RideConfiguration
		/// both give (null, false), and a present configuration with a null Vehicle gives (null,
		/// true).
		/// </summary>
		private static (Domain.Models.RideConfiguration.Vehicle, bool) GetVehicle(RideInProgressVM viewModel)
		{
			var rideConfiguration = viewModel?.RideConfiguration;
			if (rideConfiguration != null)
			{
				return (rideConfiguration.Vehicle, true);
			}

			return default;
		}

		private static void SetVehicle(RideInProgressVM viewModel, Domain.Models.RideConfiguration.Vehicle value)
		{
			var rideConfiguration = viewModel?.RideConfiguration;
			if (rideConfiguration != null)
			{
				rideConfiguration.Vehicle = value;
			}
		}

		private static object VehicleSource(RideInProgressVM viewModel)
		{
			return viewModel;
		}

		private static object VehicleRideConfiguration(RideInProgressVM viewModel)
		{
			return viewModel.RideConfiguration;
		}

		/// <summary>
		/// Command getters have no matching setter, so RechargeCommand and the other commands here
		/// are only read through this class.
		/// </summary>
		private static (Customs.ApplicationCommand, bool) GetRechargeCommand(RideInProgressVM viewModel)
		{
			if (viewModel != null)
			{
				return (viewModel.RechargeCommand, true);
			}

			return default;
		}

		private static object RechargeCommandSource(RideInProgressVM viewModel)
		{
			return viewModel;
		}

		/// <summary>
		/// Same path and result as GetVehicle. Both read and write RideConfiguration.Vehicle, so
		/// changes made through either are seen by the other.
		/// </summary>
		private static (Domain.Models.RideConfiguration.Vehicle, bool) GetVehicle2(RideInProgressVM viewModel)
		{
			var rideConfiguration = viewModel?.RideConfiguration;
			if (rideConfiguration != null)
			{
				return (rideConfiguration.Vehicle, true);
			}

			return default;
		}

		private static void SetVehicle2(RideInProgressVM viewModel, Domain.Models.RideConfiguration.Vehicle value)
		{
			var rideConfiguration = viewModel?.RideConfiguration;
			if (rideConfiguration != null)
			{
				rideConfiguration.Vehicle = value;
			}
		}

		private static object Vehicle2Source(RideInProgressVM viewModel)
		{
			return viewModel;
		}

		private static object Vehicle2RideConfiguration(RideInProgressVM viewModel)
		{
			return viewModel.RideConfiguration;
		}

		/// <summary>
		/// Reads IsTolledOptionVisible straight off the view model. GetIsTolledOptionVisible2 and
		/// its setter reach the same property.
		/// </summary>
		private static (bool, bool) GetIsTolledOptionVisible(RideInProgressVM viewModel)
		{
			if (viewModel != null)
			{
				return (viewModel.IsTolledOptionVisible, true);
			}

			return default;
		}

		private static void SetIsTolledOptionVisible(RideInProgressVM viewModel, bool value)
		{
			if (viewModel != null)
			{
				viewModel.IsTolledOptionVisible = value;
			}
		}

		private static object IsTolledOptionVisibleSource(RideInProgressVM viewModel)
		{
			return viewModel;
		}

		/// <summary>
		/// Returns (IsTolled, true) for a live view model. Writes through SetIsTolled go to the
		/// same property that HandleTolledSwitchCommand's owner exposes.
		/// </summary>
		private static (bool, bool) GetIsTolled(RideInProgressVM viewModel)
		{
			if (viewModel != null)
			{
				return (viewModel.IsTolled, true);
			}

			return default;
		}

		private static void SetIsTolled(RideInProgressVM viewModel, bool value)
		{
			if (viewModel != null)
			{
				viewModel.IsTolled = value;
			}
		}

		private static object IsTolledSource(RideInProgressVM viewModel)
		{
			return viewModel;
		}

		/// <summary>
		/// The returned command is whatever the view model holds at call time. A null command still
		/// comes back with a true flag.
		/// </summary>
		private static (Customs.ApplicationCommand, bool) GetHandleTolledSwitchCommand(RideInProgressVM viewModel)
		{
			if (viewModel != null)
			{
				return (viewModel.HandleTolledSwitchCommand, true);
			}

			return default;
		}

		private static object HandleTolledSwitchCommandSource(RideInProgressVM viewModel)
		{
			return viewModel;
		}

		/// <summary>
		/// Same body as GetIsTolledOptionVisible, reading the same view model property.
		/// </summary>
		private static (bool, bool) GetIsTolledOptionVisible2(RideInProgressVM viewModel)
		{
			if (viewModel != null)
			{
				return (viewModel.IsTolledOptionVisible, true);
			}

			return default;
		}

		private static void SetIsTolledOptionVisible2(RideInProgressVM viewModel, bool value)
		{
			if (viewModel != null)
			{
				viewModel.IsTolledOptionVisible = value;
			}
		}

		private static object IsTolledOptionVisible2Source(RideInProgressVM viewModel)
		{
			return viewModel;
		}

		/// <summary>
		/// IsWeightSectionVisible is read and written by four numbered copies of this getter and
		/// setter pair. All of them act on one property, so a write through any copy is seen by
		/// all.
		/// </summary>
		private static (bool, bool) GetIsWeightSectionVisible(RideInProgressVM viewModel)
		{
			if (viewModel != null)
			{
				return (viewModel.IsWeightSectionVisible, true);
			}

			return default;
		}

		private static void SetIsWeightSectionVisible(RideInProgressVM viewModel, bool value)
		{
			if (viewModel != null)
			{
				viewModel.IsWeightSectionVisible = value;
			}
		}

		private static object IsWeightSectionVisibleSource(RideInProgressVM viewModel)
		{
			return viewModel;
		}

		/// <summary>
		/// Same two-level RideService path as GetTolledRideInProgress, with the same (false, false)
		/// result when either link is null.
		/// </summary>
		private static (bool, bool) GetTolledRideInProgress2(RideInProgressVM viewModel)
		{
			var rideService = viewModel?.RideService;
			if (rideService != null)
			{
				return (rideService.TolledRideInProgress, true);
			}

			return default;
		}

		private static void SetTolledRideInProgress2(RideInProgressVM viewModel, bool value)
		{
			var rideService = viewModel?.RideService;
			if (rideService != null)
			{
				rideService.TolledRideInProgress = value;
			}
		}

		private static object TolledRideInProgress2Source(RideInProgressVM viewModel)
		{
			return viewModel;
		}

		private static object TolledRideInProgress2RideService(RideInProgressVM viewModel)
		{
			return viewModel.RideService;
		}

		/// <summary>
		/// Second of the four identical IsWeightSectionVisible accessors.
		/// </summary>
		private static (bool, bool) GetIsWeightSectionVisible2(RideInProgressVM viewModel)
		{
			if (viewModel != null)
			{
				return (viewModel.IsWeightSectionVisible, true);
			}

			return default;
		}

		private static void SetIsWeightSectionVisible2(RideInProgressVM viewModel, bool value)
		{
			if (viewModel != null)
			{
				viewModel.IsWeightSectionVisible = value;
			}
		}

		private static object IsWeightSectionVisible2Source(RideInProgressVM viewModel)
		{
			return viewModel;
		}

		/// <summary>
		/// Read-only access to ShowWeightInformationCommand, returning (null, false) for a missing
		/// view model.
		/// </summary>
		private static (Customs.ApplicationCommand, bool) GetShowWeightInformationCommand(RideInProgressVM viewModel)
		{
			if (viewModel != null)
			{
				return (viewModel.ShowWeightInformationCommand, true);
			}

			return default;
		}

		private static object ShowWeightInformationCommandSource(RideInProgressVM viewModel)
		{
			return viewModel;
		}

		/// <summary>
		/// TravelingWithTrailer is read and written directly on the view model. The numbered copy
		/// below targets the same property.
		/// </summary>
		private static (bool, bool) GetTravelingWithTrailer(RideInProgressVM viewModel)
		{
			if (viewModel != null)
			{
				return (viewModel.TravelingWithTrailer, true);
			}

			return default;
		}

		private static void SetTravelingWithTrailer(RideInProgressVM viewModel, bool value)
		{
			if (viewModel != null)
			{
				viewModel.TravelingWithTrailer = value;
			}
		}

		private static object TravelingWithTrailerSource(RideInProgressVM viewModel)
		{
			return viewModel;
		}

		/// <summary>
		/// Like the other command getters, the flag reflects only whether the view model exists,
		/// not whether the command is set.
		/// </summary>
		private static (Customs.ApplicationCommand, bool) GetHandleTravelingWithTrailerSwitchCommand(RideInProgressVM viewModel)
		{
			if (viewModel != null)
			{
				return (viewModel.HandleTravelingWithTrailerSwitchCommand, true);
			}

			return default;
		}

		private static object HandleTravelingWithTrailerSwitchCommandSource(RideInProgressVM viewModel)
		{
			return viewModel;
		}

		/// <summary>
		/// Same body as GetTravelingWithTrailer.
		/// </summary>
		private static (bool, bool) GetTravelingWithTrailer2(RideInProgressVM viewModel)
		{
			if (viewModel != null)
			{
				return (viewModel.TravelingWithTrailer, true);
			}

			return default;
		}

		private static void SetTravelingWithTrailer2(RideInProgressVM viewModel, bool value)
		{
			if (viewModel != null)
			{
				viewModel.TravelingWithTrailer = value;
			}
		}

		private static object TravelingWithTrailer2Source(RideInProgressVM viewModel)
		{
			return viewModel;
		}

		/// <summary>
		/// Third identical IsWeightSectionVisible accessor.
		/// </summary>
		private static (bool, bool) GetIsWeightSectionVisible3(RideInProgressVM viewModel)
		{
			if (viewModel != null)
			{
				return (viewModel.IsWeightSectionVisible, true);
			}

			return default;
		}

		private static void SetIsWeightSectionVisible3(RideInProgressVM viewModel, bool value)
		{
			if (viewModel != null)
			{
				viewModel.IsWeightSectionVisible = value;
			}
		}

		private static object IsWeightSectionVisible3Source(RideInProgressVM viewModel)
		{
			return viewModel;
		}

		/// <summary>
		/// Fourth identical IsWeightSectionVisible accessor.
		/// </summary>
		private static (bool, bool) GetIsWeightSectionVisible4(RideInProgressVM viewModel)
		{
			if (viewModel != null)
			{
				return (viewModel.IsWeightSectionVisible, true);
			}

			return default;
		}

		private static void SetIsWeightSectionVisible4(RideInProgressVM viewModel, bool value)
		{
			if (viewModel != null)
			{
				viewModel.IsWeightSectionVisible = value;
			}
		}

		private static object IsWeightSectionVisible4Source(RideInProgressVM viewModel)
		{
			return viewModel;
		}

		/// <summary>
		/// Reads SentRideInProgress from RideService, so it shares its null handling with the
		/// TolledRideInProgress helpers. A missing RideService gives (false, false).
		/// </summary>
		private static (bool, bool) GetSentRideInProgress(RideInProgressVM viewModel)
		{
			var rideService = viewModel?.RideService;
			if (rideService != null)
			{
				return (rideService.SentRideInProgress, true);
			}

			return default;
		}

		private static void SetSentRideInProgress(RideInProgressVM viewModel, bool value)
		{
			var rideService = viewModel?.RideService;
			if (rideService != null)
			{
				rideService.SentRideInProgress = value;
			}
		}

		private static object SentRideInProgressSource(RideInProgressVM viewModel)
		{
			return viewModel;
		}

		/// <summary>
		/// Needs a non-null viewModel because it dereferences it directly. It returns the
		/// RideService instance, or null if the view model has none.
		/// </summary>
		private static object SentRideInProgressRideService(RideInProgressVM viewModel)
		{
			return viewModel.RideService;
		}

		/// <summary>
		/// This command getter and GetGoToMapWithLocationsCommand2 return the same command.
		/// </summary>
		private static (Customs.ApplicationCommand, bool) GetGoToMapWithLocationsCommand(RideInProgressVM viewModel)
		{
			if (viewModel != null)
			{
				return (viewModel.GoToMapWithLocationsCommand, true);
			}

			return default;
		}

		private static object GoToMapWithLocationsCommandSource(RideInProgressVM viewModel)
		{
			return viewModel;
		}

		/// <summary>
		/// Same path and result as GetSentRideInProgress.
		/// </summary>
		private static (bool, bool) GetSentRideInProgress2(RideInProgressVM viewModel)
		{
			var rideService = viewModel?.RideService;
			if (rideService != null)
			{
				return (rideService.SentRideInProgress, true);
			}

			return default;
		}

		private static void SetSentRideInProgress2(RideInProgressVM viewModel, bool value)
		{
			var rideService = viewModel?.RideService;
			if (rideService != null)
			{
				rideService.SentRideInProgress = value;
			}
		}

		private static object SentRideInProgress2Source(RideInProgressVM viewModel)
		{
			return viewModel;
		}

		private static object SentRideInProgress2RideService(RideInProgressVM viewModel)
		{
			return viewModel.RideService;
		}

		/// <summary>
		/// This is the deepest path in the class, with three links: viewModel, RideConfiguration
		/// and SENTConfig. Any of them being null gives (null, false). A present SENTConfig with a
		/// null SentList gives (null, true).
		/// </summary>
		private static (IList<Domain.Models.RideConfiguration.SentList>, bool) GetSentList(RideInProgressVM viewModel)
		{
			// The chained null-conditional operators stop at the first null link, so one null
			// check covers all three levels.
			var sentConfig = viewModel?.RideConfiguration?.SENTConfig;
			if (sentConfig != null)
			{
				return (sentConfig.SentList, true);
			}

			return default;
		}

		/// <summary>
		/// The new list replaces the SentList reference on SENTConfig itself. If any link on the
		/// path is null, the value is discarded without notice.
		/// </summary>
		private static void SetSentList(RideInProgressVM viewModel, IList<Domain.Models.RideConfiguration.SentList> value)
		{
			var sentConfig = viewModel?.RideConfiguration?.SENTConfig;
			if (sentConfig != null)
			{
				sentConfig.SentList = value;
			}
		}

		private static object SentListSource(RideInProgressVM viewModel)
		{
			return viewModel;
		}

		/// <summary>
		/// Returns the middle object on the SentList path and requires a non-null viewModel.
		/// </summary>
		private static object SentListRideConfiguration(RideInProgressVM viewModel)
		{
			return viewModel.RideConfiguration;
		}

		/// <summary>
		/// Returns the last object on the SentList path. Both viewModel and its RideConfiguration
		/// must be non-null here, because neither is checked before the member access.
		/// </summary>
		private static object SentListSentConfig(RideInProgressVM viewModel)
		{
			return viewModel.RideConfiguration.SENTConfig;
		}

		private static (Customs.ApplicationCommand, bool) GetShowSentListCommand(RideInProgressVM viewModel)
		{
			if (viewModel != null)
			{
				return (viewModel.ShowSentListCommand, true);
			}

			return default;
		}

		private static object ShowSentListCommandSource(RideInProgressVM viewModel)
		{
			return viewModel;
		}

		/// <summary>
		/// FirstActiveSentItem is read and written by three numbered pairs that all act on the same
		/// view model property.
		/// </summary>
		private static (Domain.Models.RideConfiguration.SentItem, bool) GetFirstActiveSentItem(RideInProgressVM viewModel)
		{
			if (viewModel != null)
			{
				return (viewModel.FirstActiveSentItem, true);
			}

			return default;
		}

		private static void SetFirstActiveSentItem(RideInProgressVM viewModel, Domain.Models.RideConfiguration.SentItem value)
		{
			if (viewModel != null)
			{
				viewModel.FirstActiveSentItem = value;
			}
		}

		private static object FirstActiveSentItemSource(RideInProgressVM viewModel)
		{
			return viewModel;
		}

		/// <summary>
		/// Second identical FirstActiveSentItem accessor.
		/// </summary>
		private static (Domain.Models.RideConfiguration.SentItem, bool) GetFirstActiveSentItem2(RideInProgressVM viewModel)
		{
			if (viewModel != null)
			{
				return (viewModel.FirstActiveSentItem, true);
			}

			return default;
		}

		private static void SetFirstActiveSentItem2(RideInProgressVM viewModel, Domain.Models.RideConfiguration.SentItem value)
		{
			if (viewModel != null)
			{
				viewModel.FirstActiveSentItem = value;
			}
		}

		private static object FirstActiveSentItem2Source(RideInProgressVM viewModel)
		{
			return viewModel;
		}

		/// <summary>
		/// This is the only generic command in the class, typed over SentItem. Like the other
		/// commands, it can only be read.
		/// </summary>
		private static (Customs.ApplicationCommand<Domain.Models.RideConfiguration.SentItem>, bool) GetOpenSentDetailsCommand(RideInProgressVM viewModel)
		{
			if (viewModel != null)
			{
				return (viewModel.OpenSentDetailsCommand, true);
			}

			return default;
		}

		private static object OpenSentDetailsCommandSource(RideInProgressVM viewModel)
		{
			return viewModel;
		}

		/// <summary>
		/// Third identical FirstActiveSentItem accessor.
		/// </summary>
		private static (Domain.Models.RideConfiguration.SentItem, bool) GetFirstActiveSentItem3(RideInProgressVM viewModel)
		{
			if (viewModel != null)
			{
				return (viewModel.FirstActiveSentItem, true);
			}

			return default;
		}

		private static void SetFirstActiveSentItem3(RideInProgressVM viewModel, Domain.Models.RideConfiguration.SentItem value)
		{
			if (viewModel != null)
			{
				viewModel.FirstActiveSentItem = value;
			}
		}

		private static object FirstActiveSentItem3Source(RideInProgressVM viewModel)
		{
			return viewModel;
		}

		/// <summary>
		/// Returns GoToSentDetailsCommand, or (null, false) when no view model is given.
		/// </summary>
		private static (Customs.ApplicationCommand, bool) GetGoToSentDetailsCommand(RideInProgressVM viewModel)
		{
			if (viewModel != null)
			{
				return (viewModel.GoToSentDetailsCommand, true);
			}

			return default;
		}

		private static object GoToSentDetailsCommandSource(RideInProgressVM viewModel)
		{
			return viewModel;
		}

		/// <summary>
		/// Same as GetGoToMapWithLocationsCommand and returns the same command object.
		/// </summary>
		private static (Customs.ApplicationCommand, bool) GetGoToMapWithLocationsCommand2(RideInProgressVM viewModel)
		{
			if (viewModel != null)
			{
				return (viewModel.GoToMapWithLocationsCommand, true);
			}

			return default;
		}

		private static object GoToMapWithLocationsCommand2Source(RideInProgressVM viewModel)
		{
			return viewModel;
		}
	}
}
