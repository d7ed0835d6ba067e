/*
 * Realm-persisted cache entry holding one ride payload string with its type, service type,
 * location flags and target system, each stored under its MapTo name.
 */
using Realms;

namespace veldeRen.Domain.Entities.OldVersion.Android
{
    public class RideCacheRealmModel : RealmObject
    {
        [MapTo("id")]
        public int Id { get; set; }

        [MapTo("timestamp")]
        public long Timestamp { get; set; }

        [MapTo("typeId")]
        public int TypeId { get; set; }

        [MapTo("serviceTypeId")]
        public int ServiceTypeId { get; set; }

        /// <summary>
        /// Payload is the only Required field, so it cannot be stored as null.
        /// </summary>
        [MapTo("payload")]
        [Required]
        public string Payload { get; set; }

        [MapTo("withLocation")]
        public bool WithLocation { get; set; }

        [MapTo("pureGps")]
        public bool PureGps { get; set; }

        [MapTo("targetSystem")]
        public int TargetSystem { get; set; }
    }
}
