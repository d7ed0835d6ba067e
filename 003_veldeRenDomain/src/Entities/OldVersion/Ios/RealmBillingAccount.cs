/*
 * Maps an embedded billing account onto stored Realm fields; its Balance is itself an embedded
 * object, so it is stored inside the account's record.
 */
using System.Diagnostics.CodeAnalysis;
using Realms;

namespace veldeRen.Domain.Entities.OldVersion.Ios
{
    [ExcludeFromCodeCoverage]
    public class RealmBillingAccount : EmbeddedObject
    {
        /// <summary>
        /// Id is a plain stored int, not a primary key, since embedded objects cannot have one.
        /// </summary>
        [MapTo("id")]
        public int Id { get; set; }
        [Required]
        [MapTo("alias")]
        public string? Alias { get; set; }
        [Required]
        [MapTo("type")]
        public string? Type { get; set; }
        [MapTo("balance")]
        public RealmBalance? Balance { get; set; }
        [MapTo("recharge")]
        public RealmRecharge? Recharge { get; set; }
    }
}
