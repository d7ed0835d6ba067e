namespace Components.MAUI.Model;

/// <summary>
/// Group collection item generic class.
/// </summary>
public class GroupCollectionItem : List<object>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="GroupCollectionItem"/> class.
    /// </summary>
    /// <param name="name"></param>
    /// <param name="items"></param>
    public GroupCollectionItem(string name, IReadOnlyCollection<object> items)
        : base(items)
    {
        // The items are copied into the list by the base constructor; later changes to the source
        // collection are not reflected.
        Name = name;
    }

    /// <summary>
    /// Gets or sets the Name.
    /// </summary>
    public string Name { get; set; }
}
