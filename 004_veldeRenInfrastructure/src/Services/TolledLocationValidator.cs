/*
 * Accepts a location exactly when the injected outside-of-Poland check reports that it is not
 * outside of Poland. It holds no state and has no geographic logic of its own.
 */
using veldeRen.Application.Contracts;
using veldeRen.Domain.Models.Location;

namespace veldeRen.Infrastructure.Services;

public class TolledLocationValidator : ITolledLocationValidator
{
    private readonly ILocationOutsideOfPolandValidator _locationOutsideOfPolandValidator;

    public TolledLocationValidator(ILocationOutsideOfPolandValidator locationOutsideOfPolandValidator)
    {
        _locationOutsideOfPolandValidator = locationOutsideOfPolandValidator;
    }

    public bool IsValid(VeldeRenLocation location)
    {
        return !_locationOutsideOfPolandValidator.IsOutsideOfPoland(location);
    }
}
