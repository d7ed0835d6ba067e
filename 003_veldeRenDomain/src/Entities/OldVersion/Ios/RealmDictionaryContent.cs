/*
 * Stores one string key-value pair as an embedded Realm object; Required makes both properties
 * non-nullable in the schema.
 */
using System.Diagnostics.CodeAnalysis;
using Realms;

namespace veldeRen.Domain.Entities.OldVersion.Ios
{
    [ExcludeFromCodeCoverage]
    public class RealmDictionaryContent : EmbeddedObject
    {
        [Required]
        [MapTo("key")]
        public string? Key { get; set; }
        [Required]
        [MapTo("value")]
        public string? DictionaryContentValue { get; set; }
    }
}
