using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Models.Backend.SENT;

namespace veldeRen.Model.Sent
{
    [ExcludeFromCodeCoverage]
    public class SentListItemGroup : List<SentModel>
    {
        /// <summary>
        /// One group of SENT applications under its header (the vehicle plate).
        /// </summary>
        public SentListItemGroup(string name, IEnumerable<SentModel> sentModels)
            : base(sentModels)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
