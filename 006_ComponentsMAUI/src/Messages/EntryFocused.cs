using CommunityToolkit.Mvvm.Messaging.Messages;
using Microsoft.Maui.Controls;

namespace Components.MAUI.Messages;

/// <summary>
/// Represents an entry has been focused message.
/// </summary>
public class EntryFocused : ValueChangedMessage<Entry>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="EntryFocused"/> class.
    /// </summary>
    /// <param name="value"></param>
    public EntryFocused(Entry value)
        : base(value)
    {
    }
}
