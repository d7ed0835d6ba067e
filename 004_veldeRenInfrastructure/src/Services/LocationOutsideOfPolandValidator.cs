using veldeRen.Application.Contracts;
using veldeRen.Domain.Models.Location;

namespace veldeRen.Infrastructure.Services
{
    /// <summary>
    /// Treats a position as outside the borders when it crosses any one of several straight-line or
    /// box bounds, so each check only has to be true on its own.
    /// </summary>
    public class LocationOutsideOfPolandValidator : ILocationOutsideOfPolandValidator
    {
        public bool IsOutsideOfPoland(VeldeRenLocation location)
        {
            // A null location counts as inside, so it never triggers the outside result.
            if (location == null)
                return false;

            // Any single rule returning true is enough; a point inside all bounds is taken as
            // inside.
            return Check_B_W06_Rule(location)
                   || Check_B_S06_Rule(location)
                   || Check_B_E06_Rule(location)
                   || Check_B_N06_Rule(location)
                   || Check_L_SSW_CZ_Rule(location)
                   || Check_L_ESE_UA_Rule(location)
                   || Check_S_NE_RU_Rule(location);
        }

        /// <summary>
        /// Longitude less than 14.116667
        /// Border on the West with Germany (B_W06)
        /// </summary>
        private bool Check_B_W06_Rule(VeldeRenLocation location) => location.Longitude < 14.116667;

        /// <summary>
        /// Latitude less than 49.00
        /// Border on the south with Slovakia and the Czech Republic (B_S06)
        /// </summary>
        private bool Check_B_S06_Rule(VeldeRenLocation location) => location.Latitude < 49;

        /// <summary>
        /// Longitude greater than 24.15
        /// Border on the east with Ukraine (B_E06)
        /// </summary>
        private bool Check_B_E06_Rule(VeldeRenLocation location) => location.Longitude > 24.15;

        /// <summary>
        /// Latitude greater than 54.835778
        /// Border on the north with the Baltic Sea (B_N06)
        /// </summary>
        private bool Check_B_N06_Rule(VeldeRenLocation location) => location.Latitude > 54.835778;

        /// <summary>
        /// (54.9 - Latitude) - 0.3*Longitude> 0 
        /// Border on the SSW with the Czech Republic (L_SSW_CZ)
        /// </summary>
        private bool Check_L_SSW_CZ_Rule(VeldeRenLocation location) => 54.9 - location.Latitude - 0.3 * location.Longitude > 0;

        /// <summary>
        /// 1.25 * Longitude + 20.375 - Latitude > 0
        /// Border on the ESE with Ukraine (L_ESE_UA)
        /// </summary>
        private bool Check_L_ESE_UA_Rule(VeldeRenLocation location) => 1.25 * location.Longitude + 20.375 - location.Latitude > 0;

        /// <summary>
        /// Longitude greater than 19.00 and Latitude greater than 54.50
        /// Border on the NE with Russia (S_NE_RU)
        /// </summary>
        private bool Check_S_NE_RU_Rule(VeldeRenLocation location) => location.Longitude > 19.00 && location.Latitude > 54.5;
    }
}
