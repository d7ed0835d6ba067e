namespace veldeRen.Domain.Entities;

/// <summary>
/// The generated half of the Realm class: the parameterless constructor Realm uses to create the
/// instances it reads back from the database.
/// </summary>
public partial class RideData
{
    private RideData()
    {
    }
}
