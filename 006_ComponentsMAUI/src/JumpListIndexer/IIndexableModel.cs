/*
 * Models supply a Keyword; Key derives their index character from it.
 */
using Components.MAUI.JumpListIndexer.Helpers;

namespace Components.MAUI.JumpListIndexer;

public interface IIndexableModel
{
    public string Keyword { get; }

    public char Key => JumpListIndexerGroupingHelper.GetKeyFromString(Keyword);
}
