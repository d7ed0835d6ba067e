/*
 * Decides whether a given location lies outside Poland.
 */
using veldeRen.Domain.Models.Location;

namespace veldeRen.Application.Contracts;

public interface ILocationOutsideOfPolandValidator
{
    bool IsOutsideOfPoland(VeldeRenLocation location);
}
