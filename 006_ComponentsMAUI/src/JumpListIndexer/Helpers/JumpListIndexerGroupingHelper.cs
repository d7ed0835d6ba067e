/*
 * Orders indexable items by their Keyword, and takes a string's index key as its first character
 * with diacritics replaced, or '\0' for null or blank input.
 */
using Components.MAUI.Extensions;

namespace Components.MAUI.JumpListIndexer.Helpers
{
    public static class JumpListIndexerGroupingHelper
    {
        public static IEnumerable<T> Group<T>(
            IEnumerable<T> items) where T :
            IIndexableModel => items.OrderBy(im => im.Keyword);

        public static char GetKeyFromString(string input)
        {
            if (input is null || string.IsNullOrWhiteSpace(input))
            {
                return '\0';
            }

            return input.First().ReplaceDiacritic();
        }
    }
}
