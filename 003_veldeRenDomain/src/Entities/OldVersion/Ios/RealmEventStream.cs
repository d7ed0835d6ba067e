/*
 * Holds an embedded address and authorization header; only the header is Required, so Address
 * alone may be stored as null.
 */
using System.Diagnostics.CodeAnalysis;
using Realms;

namespace veldeRen.Domain.Entities.OldVersion.Ios
{
    [ExcludeFromCodeCoverage]
    public class RealmEventStream : EmbeddedObject
    {
        [MapTo("address")]
        public string? Address { get; set; }
        [Required]
        [MapTo("authorizationHeader")]
        public string? AuthorizationHeader { get; set; }
    }
}
