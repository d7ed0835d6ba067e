using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Model.Sent
{
    [ExcludeFromCodeCoverage]
    public class SelectableSentListItemGroup : List<SelectableSentModel>
    {
        /// <summary>
        /// One group of selectable SENT applications under its header (the vehicle plate).
        /// </summary>
        public SelectableSentListItemGroup(string name, IEnumerable<SelectableSentModel> sentModels)
            : base(sentModels)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
