/*
 * Realm-persisted record of one Android notification history entry, with each property bound by
 * MapTo to the stored field name it is read from and written to.
 */
using System;
using Realms;

namespace veldeRen.Domain.Entities.OldVersion.Android
{
    public class NotificationHistoryItemRealmModel : RealmObject
    {
        /// <summary>
        /// Id and IconResource are nullable ints, so the schema lets them be absent, unlike Type
        /// and Timestamp.
        /// </summary>
        [MapTo("id")]
        public int? Id { get; set; }

        [MapTo("type")]
        public int Type { get; set; }

        /// <summary>
        /// Required makes this string non-nullable in the Realm schema, while PayloadJson and
        /// ContentExtraValue may be null.
        /// </summary>
        [MapTo("titleResource")]
        [Required]
        public string TitleResource { get; set; }

        [MapTo("contentResource")]
        [Required]
        public string ContentResource { get; set; }

        [MapTo("timestamp")]
        public long Timestamp { get; set; }

        [MapTo("iconResource")]
        public int? IconResource { get; set; }

        [MapTo("payloadJson")]
        public string PayloadJson { get; set; }

        [MapTo("contentExtraValue")]
        public string ContentExtraValue { get; set; }

        [MapTo("messageId")]
        [Required]
        public string MessageId { get; set; }
    }
}
