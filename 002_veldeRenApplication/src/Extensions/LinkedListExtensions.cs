namespace veldeRen.Application.Extensions;

public static class LinkedListExtensions
{
    /// <summary>
    /// Removes the first N element from a linked list
    /// </summary>
    /// <param name="linkedList">Linked list to remove from</param>
    /// <param name="nElements">Amount of elements to remove</param>
    public static void RemoveFirstN<T>(this LinkedList<T> linkedList, int nElements)
    {
        ArgumentNullException.ThrowIfNull(linkedList, nameof(linkedList));
        ArgumentNullException.ThrowIfNull(nElements, nameof(nElements));
        ArgumentOutOfRangeException.ThrowIfNegative(nElements, nameof(nElements));

        // The Count check avoids RemoveFirst's exception on an empty list, so asking for too many
        // just empties it. For example, removing 5 from 3 leaves 0.
        for (var i = 0; i < nElements; i++)
        {
            if (linkedList.Count > 0)
            {
                linkedList.RemoveFirst();
            }
        }
    }
}
