/*
 * Identity and interval in seconds for the localization sending job. Both are fixed at
 * construction by private setters and stored exactly as passed in.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Options;

[ExcludeFromCodeCoverage]
public class LocalizationDataSendingOptions
{
    public LocalizationDataSendingOptions(string localizationSendJobIdentity, int localizationSendTimeIntervalInSeconds)
    {
        LocalizationSendJobIdentity = localizationSendJobIdentity;
        LocalizationSendTimeIntervalInSeconds = localizationSendTimeIntervalInSeconds;
    }

    public string LocalizationSendJobIdentity { get; private set; }

    public int LocalizationSendTimeIntervalInSeconds { get; private set; }
}
