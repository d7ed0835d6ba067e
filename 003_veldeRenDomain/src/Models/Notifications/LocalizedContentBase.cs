using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Notifications;

/// <summary>
/// One text in several languages; each property is named after the upper-case two-letter language code,
/// which is how the text for a language is looked up.
/// </summary>
[ExcludeFromCodeCoverage]
public class LocalizedContentBase
{
    public string BE { get; set; }

    public string CS { get; set; }

    public string DE { get; set; }

    public string EN { get; set; }

    public string LT { get; set; }

    public string PL { get; set; }

    public string RU { get; set; }

    public string SK { get; set; }

    public string UK { get; set; }
}
