/*
 * Declares matching a URL against the schema of a base URL, returning an IsMatchingSchemaResult.
 */
using veldeRen.Domain.Models.Payments.Url;

namespace veldeRen.Application.Contracts.Infrastructure;

public interface IPaymentsUrlService
{
    IsMatchingSchemaResult IsMatchingSchema(string url, string baseUrl);
}
