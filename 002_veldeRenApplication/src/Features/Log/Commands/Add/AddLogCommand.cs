/*
 * A MediatR command describing one log entry: a tag type, a description and a date stored as an
 * invariant-culture "yyyy-MM-dd HH:mm:ss" string.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using veldeRen.Domain.Enums;
using MediatR;

namespace veldeRen.Application.Features.Log.Commands.Add;

[ExcludeFromCodeCoverage]
public class AddLogCommand : IRequest
{
    public LoggingTagType TagType { get; init; }
    public string Description { get; init; }
    /// <summary>
    /// The initializer runs before the constructor body, so the current local time stays unless a
    /// date is passed.
    /// </summary>
    public string Date { get; init; } = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

    public AddLogCommand(LoggingTagType tagType, string description, DateTime? date = null)
    {
        TagType = tagType;
        Description = description;
        if (date.HasValue)
        {
            Date = date.Value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }
}
