namespace veldeRen.Domain.Entities;

/// <summary>
/// The generated half of the Realm class: the stored properties and the parameterless constructor
/// Realm uses to create the instances it reads back from the database.
/// </summary>
public partial class RideHistory
{
    private RideHistory()
    {
    }

    public partial long Id { get => field; set => field = value; }

    public partial long Timestamp { get => field; set => field = value; }

    public partial int HistoryItemTypeId { get => field; set => field = value; }

    public partial string? AdditionalData { get => field; set => field = value; }
}
