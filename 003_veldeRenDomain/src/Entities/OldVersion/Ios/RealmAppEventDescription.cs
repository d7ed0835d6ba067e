/*
 * Defines a Realm-stored record of one app event. It is keyed by a string id and links to a
 * location object and to an embedded vehicle. Each MapTo attribute sets the stored property name,
 * so renaming a C# property leaves the existing stored data readable.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System;
using MongoDB.Bson.Serialization.Attributes;
using Realms;

namespace veldeRen.Domain.Entities.OldVersion.Ios
{
    [ExcludeFromCodeCoverage]
    public class RealmAppEventDescription : RealmObject
    {
        [PrimaryKey, MapTo("id"), Required]
        public string Id { get; set; }

        [MapTo("date")]
        public DateTimeOffset Date { get; set; }

        [MapTo("appEventId"), Required]
        public string AppEventId { get; set; }

        [MapTo("increasedToll")]
        public bool IncreasedToll { get; set; }

        [MapTo("location")]
        public RealmLocationCoordinate Location { get; set; }

        [MapTo("monitoringDevice"), Required]
        public string MonitoringDevice { get; set; }

        [MapTo("vehicle")]
        public RealmAppEventVehicle Vehicle { get; set; }

        /// <summary>
        /// Realm supplies this get-only list, and Required keeps its strings from being null.
        /// </summary>
        [MapTo("sentNumbers"), Required]
        public IList<string> SentNumbers { get; }

        public RealmAppEventDescription()
        {

        }
    }
}
