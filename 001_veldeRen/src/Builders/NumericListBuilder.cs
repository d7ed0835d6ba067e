/*
 * Prefixes each value with its 1-based position, so Build("a", "b") gives "1. a" and "2. b". A
 * null array gives an empty list.
 */
namespace veldeRen.Builders
{
    public static class NumericListBuilder
    {
        public static IList<string> Build(params string[] values)
        {
            if (values is null) 
                return [];

            var result = new List<string>();
            int i = 1;

            foreach (var value in values)
            {
                result.Add($"{i}. {value}");
                i++;
            }

            return result;
        }
    }
}
