/*
 * Registration response that holds only the application id.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Backend.Register;

[ExcludeFromCodeCoverage]
public class RegisterResult
{
    public string ApplicationId { get; set; }
}
