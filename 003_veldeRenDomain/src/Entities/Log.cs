using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Base;
using veldeRen.Domain.Enums;
using Realms;

namespace veldeRen.Domain.Entities;

/// <summary>
///     Represents a log entry in the system.
/// </summary>
[ExcludeFromCodeCoverage]
[MapTo("Log")]
public partial class Log : IEntity, IRealmObject
{
    /// <summary>
    ///     Initializes a new instance of the <see cref="Log"/> class using a tag type value directly.
    /// </summary>
    /// <param name="loggingTagType">The tag type value to store.</param>
    /// <param name="description">The description of the log.</param>
    /// <param name="date">Optional date of the log.</param>
    public Log(LoggingTagType loggingTagType, string description, DateTime? date = default)
    {
        // The tag is stored as the enum member's name, so renaming a member changes what new
        // records hold; an undefined value is stored as its number.
        TagType = loggingTagType.ToString();
        Description = description;

        // Initializers run before this body, so with no date Date keeps the local creation time. A
        // given date uses the same pattern, has no time-zone conversion, and loses fractions of a
        // second.
        if (date.HasValue)
            Date = date.Value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
    }

    /// <summary>
    ///     Gets or sets the ID of the log. This is the primary key of the log entity.
    /// </summary>
    [PrimaryKey]
    [MapTo("id")]
    public long Id { get; set; }

    /// <summary>
    ///     Gets or sets the created date of the log. This is the date and time when the log was created.
    /// </summary>
    [MapTo("date")]
    public string Date { get; set; } = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

    /// <summary>
    ///     Gets or sets the tag type of the log. This is the type of log.
    /// </summary>
    [MapTo("tag")]
    public string TagType { get; set; } = null;

    /// <summary>
    ///     Gets or sets the description of the log. This is a detailed description of the log.
    /// </summary>
    [MapTo("description")]
    public string Description { get; set; } = null;
}
