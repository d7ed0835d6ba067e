/*
 * Splits an absolute URL, parsed with System.Uri, into a scheme-host-port base and a slash-free
 * path; relative or malformed input throws UriFormatException.
 */
using System;

namespace veldeRen.Application.Helpers
{
    public static class UrlHelper
    {
        public static string GetBaseUrl(string url)
        {
            var uri = new Uri(url);

            return $"{uri.Scheme}://{uri.Host}{(uri.IsDefaultPort ? "" : ":" + uri.Port)}";
        }


        public static string GetPathFromUrl(string url)
        {
            var uri = new Uri(url);

            return uri.AbsolutePath.TrimStart('/');
        }
    }
}
