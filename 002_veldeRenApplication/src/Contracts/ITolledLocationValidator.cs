/*
 * Declares a single boolean validity check on a VeldeRenLocation, with the same shape as
 * ISentLocationValidator.
 */
using veldeRen.Domain.Models.Location;

namespace veldeRen.Application.Contracts;

public interface ITolledLocationValidator
{
    bool IsValid(VeldeRenLocation location);
}
