/*
 * Contract for loading messages, deleting one or all of them, and exposing them as MessageGroups
 * along with whether any exist.
 */
using veldeRen.Classes;
using veldeRen.Model.Messages;

namespace veldeRen.Contexts.Contracts
{
    public interface IMessagesContext
    {
        public bool AnyMessageExists { get; }
        public Task LoadMessages();
        public Task DeleteMessage(long messageId);
        public Task DeleteAllMessages();
        public ObservableCollectionFast<MessageGroup> MessageGroups { get; }
    }
}
