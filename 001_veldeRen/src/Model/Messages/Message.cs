using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Model.Messages
{
    /// <summary>
    /// One inbox message as shown in the messages list and its details page.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class Message
    {
        public long Id { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// The day the messages are grouped by ("Today" or dd.MM.yyyy).
        /// </summary>
        public string Date { get; set; }

        public string DateComparedWithToday { get; set; }

        /// <summary>
        /// What a screen reader says for the list item.
        /// </summary>
        public string SemanticDescription => string.Join(", ",
            new[] { Title, Description, DateComparedWithToday }.Where(x => !string.IsNullOrEmpty(x)));
    }
}
