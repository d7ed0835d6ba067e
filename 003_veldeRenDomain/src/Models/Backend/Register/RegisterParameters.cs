using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Backend.Register;

/// <summary>
/// Sent once to register a device; all three values are required by validation.
/// </summary>
[ExcludeFromCodeCoverage]
public class RegisterParameters
{
    [Required]
    public string DeviceId { get; set; }

    [Required]
    public string PublicKey { get; set; }

    /// <summary>
    /// encrypted firebase user id, e.g. use static method  from Firebase Api RSA.EncryptWithX509PublicKey
    /// to encrypt firebase id.
    /// </summary>
    [Required]
    public string EncryptedFirebaseUserId { get; set; }
}
