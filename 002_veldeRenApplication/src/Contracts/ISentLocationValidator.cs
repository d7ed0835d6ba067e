/*
 * Declares a single boolean validity check on a VeldeRenLocation.
 */
using veldeRen.Domain.Models.Location;

namespace veldeRen.Application.Contracts;

public interface ISentLocationValidator
{
    bool IsValid(VeldeRenLocation location);
}
