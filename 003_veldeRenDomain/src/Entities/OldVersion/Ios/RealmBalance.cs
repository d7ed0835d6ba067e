/*
 * Maps an embedded balance record onto stored Realm fields, with each property's MapTo name
 * matching the schema.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Realms;

namespace veldeRen.Domain.Entities.OldVersion.Ios
{
    [ExcludeFromCodeCoverage]
    public class RealmBalance : EmbeddedObject
    {
        [MapTo("value")]
        public double RealmBalanceValue { get; set; }
        /// <summary>
        /// Required keeps Priority non-nullable in the schema despite the nullable C# type.
        /// </summary>
        [Required]
        [MapTo("priority")]
        public string? Priority { get; set; }
        [MapTo("updateAt")]
        public DateTimeOffset UpdateAt { get; set; }
        [MapTo("isInitialized")]
        public bool IsInitialized { get; set; }
    }
}
