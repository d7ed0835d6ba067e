/*
 * Transit settings: sampling and collection rates, separate SENT rates, and a flag for whether the
 * SENT algorithm is used.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Backend.Status;

[ExcludeFromCodeCoverage]
public class Transit
{
    public int SamplingRate { get; set; }

    public int CollectionRate { get; set; }

    public int SentSamplingRate { get; set; }

    public int SentCollectionRate { get; set; }

    public bool IsSentAlgorithmUsed { get; set; }
}
