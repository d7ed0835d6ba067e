/*
 * Declares builders of RideConfiguration for tolled, SENT and mixed rides. It also declares an
 * update that applies a new grouped SENT list to an existing configuration. The Vehicle alias
 * binds that name to the backend status model.
 */
using System.Collections.Generic;
using veldeRen.Application.Models.Sent;
using veldeRen.Domain.Models.Backend.Status;
using veldeRen.Domain.Models.RideConfiguration;
using Vehicle = veldeRen.Domain.Models.Backend.Status.Vehicle;

namespace veldeRen.Application.Contracts.Helpers;

public interface IRideConfigurationHelper
{
    public RideConfiguration CreateTolledConfiguration(
        bool weightCategoryIncreased,
        Vehicle vehicle);

    public RideConfiguration CreateSentConfiguration(
        IList<GroupedSentListDto> groupedSentList);

    /// <summary>
    /// Takes the combined inputs of the tolled and SENT builders.
    /// </summary>
    public RideConfiguration CreateMixedConfiguration(
        bool weightCategoryIncreased,
        Vehicle vehicle,
        IList<GroupedSentListDto> groupedSentList);

    /// <summary>
    /// Takes an existing config and returns a RideConfiguration. Callers should use the returned
    /// value rather than the argument.
    /// </summary>
    public RideConfiguration UpdateSentConfig(
        RideConfiguration config,
        IList<GroupedSentListDto> groupedSentList);
}
