/*
 * Appends text to a builder with a comma and space before it when the builder already has content.
 * A null builder is ignored.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace veldeRen.Application.Extensions;

[ExcludeFromCodeCoverage]
public static class StringBuilderExtensions
{
    public static void AppendWithComma(this StringBuilder stringBuilder, string text)
    {
        if (stringBuilder is null)
        {
            return;
        }

        // For example, an empty builder plus "a" gives "a", and adding "b" then gives "a, b".
        if (stringBuilder.Length != 0)
        {
            stringBuilder.Append(", " + text);
        }
        else
        {
            stringBuilder.Append(text);
        }
    }
}
