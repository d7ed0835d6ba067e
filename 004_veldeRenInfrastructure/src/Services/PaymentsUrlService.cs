/*
 * Checks whether a URL extends a base URL and, if so, parses the rest as key=value pairs into the
 * result's Data. The character just after the base, such as '?', is skipped and not checked.
 */
using System;
using System.Linq;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Domain.Models.Payments.Url;

namespace veldeRen.Infrastructure.Services
{
    public class PaymentsUrlService : IPaymentsUrlService
    {
        public IsMatchingSchemaResult IsMatchingSchema(string url, string baseUrl)
        {
            ArgumentNullException.ThrowIfNull(baseUrl);

            // An equal URL or one not starting with the base gives a default result that is not
            // matching.
            if (string.IsNullOrEmpty(url) || url == baseUrl || !url.StartsWith(baseUrl))
            {
                return new IsMatchingSchemaResult();
            }

            var result = new IsMatchingSchemaResult { IsMatching = true };

            // Example: base "base", url "base?a=1&b=x=y" yields parts "a=1" and "b=x=y". No URL
            // decoding is done.
            var parameters = url[(baseUrl.Length + 1)..].Split("&");
            // Parts without '=' are dropped. Splitting at the first '=' only keeps "x=y" as b's
            // value, and "a=" gives an empty value.
            var parametersPair = parameters.Where(p => !string.IsNullOrEmpty(p) && p.Contains('=', StringComparison.Ordinal)).Select(x => x.Split("=", 2)).ToArray();
            foreach (var pair in parametersPair)
            {
                if (pair.Length < 2)
                {
                    continue;
                }

                // A part like "=v" has no key and is skipped.
                if (string.IsNullOrEmpty(pair[0]))
                {
                    continue;
                }

                result.Data.Add(pair[0], pair[1]);
            }
            return result;
        }
    }
}
