using System;

namespace veldeRen.Application.Helpers
{
    public static class UrlHelper
    {
        public static string GetBaseUrl(string url)
        {
            var uri = new Uri(url);

            var baseUrl = $"{uri.Scheme}://{uri.Host}{(uri.IsDefaultPort ? "" : ":" + uri.Port)}";
            return baseUrl;
        }


        public static string GetPathFromUrl(string url)
        {
            var uri = new Uri(url);

            var path = uri.AbsolutePath.TrimStart('/');
            return path;
        }
    }
}
