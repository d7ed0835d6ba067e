/*
 * SENT state of the old configuration: the available list, and the selected and finished SENT
 * items.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.OldVersion.RideCoordinatorConfiguration;

[ExcludeFromCodeCoverage]
public class SentConfiguration
{
    public AvailableSentList AvailableSentList { get; set; }

    public List<SentItem> SelectedSentList { get; set; }

    public List<SentItem> FinishedSentList { get; set; }
}
