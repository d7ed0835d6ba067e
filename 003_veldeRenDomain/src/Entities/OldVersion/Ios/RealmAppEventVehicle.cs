/*
 * Embedded Realm object holding a vehicle's plate, make, emission class, balance, category and
 * billing type. Being an EmbeddedObject, it has no primary key and exists only inside a parent,
 * such as RealmAppEventDescription.Vehicle.
 */
using System.Diagnostics.CodeAnalysis;
using Realms;

namespace veldeRen.Domain.Entities.OldVersion.Ios
{
    [ExcludeFromCodeCoverage]
    public class RealmAppEventVehicle : EmbeddedObject
    {
        [MapTo("licensePlateNumber"), Required]
        public string LicensePlateNumber { get; set; }

        [MapTo("brand"), Required]
        public string Brand { get; set; }

        [MapTo("model"), Required]
        public string Model { get; set; }

        [MapTo("emissionClass"), Required]
        public string EmissionClass { get; set; }

        [MapTo("balance")]
        public double Balance { get; set; }

        [MapTo("category")]
        public int Category { get; set; }

        [MapTo("billingType"), Required]
        public string BillingType { get; set; }

        /// <summary>
        /// Realm needs this parameterless constructor to build instances.
        /// </summary>
        public RealmAppEventVehicle()
        {

        }
    }
}
