/*
 * Defines a Realm-persisted record of one notification, stored in the "NotificationHistory" table
 * with a column name for each property. The notification kind is kept as an integer, and the
 * message and extra content are kept as JSON text.
 */
using veldeRen.Domain.Base;
using veldeRen.Domain.DTO.Models;
using veldeRen.Domain.Entities;
using veldeRen.Domain.Enums;
using Realms;
using System;
using System.Text.Json;

namespace veldeRen.Domain.Entities
{
    [MapTo("NotificationHistory")]
    public partial class NotificationHistory : IEntity, IRealmObject
    {
        /// <summary>
        /// Primary key; the constructor leaves it at 0, so callers must assign a distinct value
        /// before storing.
        /// </summary>
        [PrimaryKey]
        [MapTo("id")]
        public long Id { get; set; }
        [MapTo("type")]
        public int Type { get; set; }
        [MapTo("titleResource")]
        public string? TitleResource { get; set; }
        [MapTo("subtitleResource")]
        public string? SubtitleResource { get; set; }
        [MapTo("timestamp")]
        public long Timestamp { get; set; }
        [MapTo("messageJson")]
        public string? MessageJson { get; set; }
        [MapTo("additionalContentJson")]
        public string? AdditionalContentJson { get; set; }
        [MapTo("apiMessageId")]
        public string? ApiMessageId { get; set; }
        [MapTo("confirmed")]
        public bool Confirmed { get; set; }

        public NotificationHistory(NotificationType type, string titleResource, string subtitleResource, long timestamp, string messageJson, string additionalContentJson, string apiMessageId, bool confirmed)
        {
            // Converts the enum to int so it fits the int column.
            Type = (int)type;
            TitleResource = titleResource;
            SubtitleResource = subtitleResource;
            Timestamp = timestamp;
            MessageJson = messageJson;
            AdditionalContentJson = additionalContentJson;
            ApiMessageId = apiMessageId;
            Confirmed = confirmed;
        }
    }
}
