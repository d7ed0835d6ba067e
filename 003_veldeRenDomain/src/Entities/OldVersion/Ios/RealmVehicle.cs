/*
 * Realm embedded object describing one vehicle, stored inside a parent object rather than as its
 * own record, with nested billing account and geolocator objects and a list of business ids.
 */
using System.Collections.Generic;
using Realms;

namespace veldeRen.Domain.Entities.OldVersion.Ios
{
    /// <summary>
    /// Preserve with AllMembers keeps the linker from stripping any member, including the empty
    /// constructor Realm needs to create instances.
    /// </summary>
    [Preserve (AllMembers = true)]
    public class RealmVehicle : Realms.EmbeddedObject
    {
        public RealmVehicle ()
        {
            
        }

        [MapTo("id")]
        public int Id { get; set; }

        [MapTo("licensePlateNumber")]
        [Required]
        public string LicensePlateNumber { get; set; }

        [MapTo("brand")]
        [Required]
        public string Brand { get; set; }

        [MapTo("model")]
        [Required]
        public string Model { get; set; }

        [MapTo("category")]
        public int Category { get; set; }

        [MapTo("emissionClass")]
        [Required]
        public string EmissionClass { get; set; }

        [MapTo("categoryCanBeIncreased")]
        public bool CategoryCanBeIncreased { get; set; }

        [MapTo("lowTopUpFlag")]
        public bool LowTopUpFlag { get; set; }

        /// <summary>
        /// BillingAccount and Geolocator are object links without Required, so either may be null.
        /// </summary>
        [MapTo("billingAccount")]
        public RealmBillingAccount BillingAccount { get; set; }

        [MapTo("tollCategoryIncreaseFlag")]
        public bool TollCategoryIncreaseFlag { get; set; }

        [MapTo("geolocator")]
        public RealmGeolocator Geolocator { get; set; }

        [MapTo("zslIsPrimaryGeolocator")]
        public bool ZslIsPrimaryGeolocator { get; set; }

        /// <summary>
        /// Getter-only because Realm supplies and manages the list: callers add or remove items on
        /// it rather than assign a new one, and Required makes every element non-null.
        /// </summary>
        [MapTo("rawZslBusinessIdList")]
        [Required]
        public IList<string> RawZslBusinessIdList { get; }
    }
}
