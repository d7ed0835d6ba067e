/*
 * Extension lookups that map an index character to the first model or index view with the same
 * key, compared after lower-casing in the configured culture. Any non-letter index, such as '#',
 * matches the first entry whose key is not a letter, so digits and symbols share one slot.
 */
using System.Collections.Generic;
using System.Linq;
using Components.MAUI.Settings;

namespace Components.MAUI.JumpListIndexer.Helpers
{
    internal static class JumpListIndexerHelper
    {
        public static IIndexableModel GetIndexableModelByIndex(
            this char index,
            IEnumerable<IIndexableModel> collection)
        {
            if (!char.IsLetter(index))
            {
                return collection.FirstOrDefault(i => 
                    !char.IsLetter(char.ToLower(i.Key, Settings.Settings.Culture)));
            }

            return collection.FirstOrDefault(i =>
                char.ToLower(i.Key, Settings.Settings.Culture).Equals(char.ToLower(index, Settings.Settings.Culture)));
        }

        public static IndexView GetIndexViewByIndex(
            this char index,
            IEnumerable<IndexView> collection)
        {
            if (!char.IsLetter(index))
            {
                return collection.FirstOrDefault(i => 
                    !char.IsLetter(i.Index));
            }

            return collection.FirstOrDefault(i =>
                char.ToLower(i.Index, Settings.Settings.Culture).Equals(char.ToLower(index, Settings.Settings.Culture)));
        }
    }
}
