/*
 * Identity and interval in seconds for the localization event creating job. The constructor copies
 * both arguments unchanged, so a null identity or a non-positive interval passes through as given.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Options;

[ExcludeFromCodeCoverage]
public class LocalizationEventCreatingOptions
{
    public LocalizationEventCreatingOptions(string localizationEventCreateJobIdentity, int localizationEventCreateTimeIntervalInSeconds)
    {
        LocalizationEventCreateJobIdentity = localizationEventCreateJobIdentity;
        LocalizationEventCreateTimeIntervalInSeconds = localizationEventCreateTimeIntervalInSeconds;
    }

    public string LocalizationEventCreateJobIdentity { get; private set; }

    public int LocalizationEventCreateTimeIntervalInSeconds { get; private set; }
}
