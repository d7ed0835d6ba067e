/*
 * Realm object storing a localization key with its string parameters. Required forbids a null key
 * and null list elements, and Realm supplies the get-only list.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Realms;

namespace veldeRen.Domain.Entities.OldVersion.Ios
{
    [ExcludeFromCodeCoverage]
    public class RealmAppEventLocalizedDescription : RealmObject
    {
        [MapTo("key"), Required]
        public string Key { get; set; }

        [MapTo("params"), Required]
        public IList<string> Params { get; }

        public RealmAppEventLocalizedDescription()
        {

        }
    }
}
