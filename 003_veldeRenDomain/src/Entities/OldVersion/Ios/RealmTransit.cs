/*
 * Realm embedded object holding transit sensor rates and a flag; as an EmbeddedObject it lives
 * only inside a parent object, and each MapTo keeps the stored field name independent of the C#
 * property name.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Entities.OldVersion.Flutter;
using Realms;

namespace veldeRen.Domain.Entities.OldVersion.Ios;

/// <summary>
/// DTO that represents only the sensor attributes of a Transit.
/// </summary>
#pragma warning disable 1591
[ExcludeFromCodeCoverage]
public class RealmTransit : EmbeddedObject
{
    [MapTo("samplingRate")] public int SamplingRate { get; set; }

    [MapTo("collectionRate")] public int CollectionRate { get; set; }

    [MapTo("sentSamplingRate")] public int SentSamplingRate { get; set; }

    [MapTo("sentCollectionRate")] public int SentCollectionRate { get; set; }

    [MapTo("isSentAlgorithmUsed")] public bool IsSentAlgorithmUsed { get; set; }

    /// <summary>
    /// Realm needs a parameterless constructor to create instances when reading stored objects.
    /// </summary>
    public RealmTransit()
    {
    }
}
#pragma warning restore 1591
