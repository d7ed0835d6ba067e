namespace Components.MAUI.Enums.StatusMessage;

/// <summary>
/// Represents the message type of the status message.
/// </summary>
public enum StatusMessageType
{
    /// <summary>
    /// Info is 0, so an unset message type falls back to Info.
    /// </summary>
    Info,
    InfoGray,
    Success,
    Error
}
