using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Models.RideHistory;

namespace veldeRen.Model.RideHistory
{
    [ExcludeFromCodeCoverage]
    public class RideHistoryGroup : List<RideHistoryModel>
    {
        /// <summary>
        /// The rides of one day under its header.
        /// </summary>
        public RideHistoryGroup(string name, IEnumerable<RideHistoryModel> rides)
            : base(rides)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
