/*
 * Reads a stream from its start, or from its current position when it can't seek, into memory and
 * returns the bytes as Base64 text.
 */
using System.Diagnostics.CodeAnalysis;

namespace Components.MAUI.Extensions;

public static class StreamExtensions
{
    public static string ToBase64String([NotNull] this Stream stream)
    {
        if (stream.CanSeek)
        {
            stream.Position = 0;
        }

        using var memoryStream = new MemoryStream();

        stream.CopyTo(memoryStream);

        return Convert.ToBase64String(memoryStream.ToArray());
    }
}
