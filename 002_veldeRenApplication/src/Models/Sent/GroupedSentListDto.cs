using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Application.Models.Sent;

/// <summary>
/// The SENT applications of one vehicle, with whether each one is selected.
/// </summary>
[ExcludeFromCodeCoverage]
public class GroupedSentListDto : List<SelectableSentDto>
{
    public string LicensePlateNumber { get; set; }
}
