/*
 * Wraps a SentModel with a flag saying whether it is selected.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Models.Backend.SENT;

namespace veldeRen.Application.Models.Sent;

[ExcludeFromCodeCoverage]
public class SelectableSentDto
{
    public SentModel SentModel { get; set; }

    public bool IsSelected { get; set; }
}
