/*
 * Request body that carries a single Firebase id string.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Backend.Firebase;

[ExcludeFromCodeCoverage]
public class SetFirebaseIdParameters
{
    public string FirebaseId { get; set; }
}
