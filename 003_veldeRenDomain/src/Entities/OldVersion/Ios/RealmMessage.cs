/*
 * Top-level Realm object for a message, with required id and type strings, a send time, and two
 * lists of RealmDictionaryContent entries.
 */
using System;
using System.Buffers;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Options;
using MongoDB.Bson.Serialization.Serializers;
using Realms;
using Realms.Weaving;
#nullable enable

namespace veldeRen.Domain.Entities.OldVersion.Ios;

[ExcludeFromCodeCoverage]
public class RealmMessage : RealmObject
{
    [Required]
    [MapTo("messageId")]
    public string MessageId { get; set; }

    [Required]
    [MapTo("type")]
    public string Type { get; set; }

    [MapTo("sendDate")]
    public DateTimeOffset SendDate { get; set; }

    /// <summary>
    /// Get-only: Realm supplies this list, so callers add or remove items rather than assigning a
    /// new one.
    /// </summary>
    [MapTo("rawHeaders")]
    public IList<RealmDictionaryContent> RawHeaders { get; }

    [MapTo("rawContents")]
    public IList<RealmDictionaryContent> RawContents { get; }
}
