/*
 * Authentication request checked with DataAnnotations; both the application id and the request
 * date must be present.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Backend.Authenticate;

[ExcludeFromCodeCoverage]
public class AuthenticateParameters
{
    [Required]
    public string ApplicationId { get; set; }

    /// <summary>
    /// Request date/time.
    /// </summary>
    [Required]
    public DateTimeOffset? Date { get; set; }
}
