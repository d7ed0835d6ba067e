using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Model.Messages
{
    /// <summary>
    /// Messages of one day; observable, so a deleted message leaves the list on screen.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class MessageGroup : ObservableCollection<Message>
    {
        public MessageGroup(string name, IEnumerable<Message> messages)
            : base(messages)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
