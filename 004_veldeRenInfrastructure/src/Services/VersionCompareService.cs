/*
 * Compares build numbers and dotted version strings, returning true only when the first is
 * strictly lower; any input it cannot read gives false.
 */
using System;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.RegularExpressions;

namespace veldeRen.Infrastructure.Services
{
    public class VersionCompareService : IVersionCompareService
    {
        public bool IsBuildNumberLessThan(string build1, string build2)
        {
            if (string.IsNullOrEmpty(build1) || string.IsNullOrEmpty(build2))
            {
                return false;
            }

            // Both builds must parse as int; otherwise, as with empty input, the result is false.
            if (int.TryParse(build1, out var int1) && int.TryParse(build2, out var int2))
            {
                return int1 < int2;
            }

            return false;
        }

        public bool IsVersionLessThan(string version1, string version2)
        {
            if (string.IsNullOrWhiteSpace(version1) || string.IsNullOrWhiteSpace(version2))
            {
                return false;
            }

            // Both strings must match the version pattern. Each is then replaced by its first
            // matched part, so text around the version is ignored.
            if (!RegularExpressions.VersionRegex().IsMatch(version1) || !RegularExpressions.VersionRegex().IsMatch(version2))
            {
                return false;
            }
                     
            try
            {
                version1 = RegularExpressions.VersionRegex().Match(version1).Value;
                version2 = RegularExpressions.VersionRegex().Match(version2).Value;
                
                var v1 = version1.Split('.');
                var v2 = version2.Split('.');
        
                var maxLength = Math.Max(v1.Length, v2.Length);
                
                // Parts are compared numerically from left to right, and missing parts count as 0.
                // For 1.2 against 1.10 the result is true at the second part, since 10 > 2. For
                // 1.0 against 1 the parts are equal, so the result is false.
                for (var i = 0; i < maxLength; i++)
                {
                    var num1 = i < v1.Length ? int.Parse(v1[i], new System.Globalization.NumberFormatInfo()) : 0;
                    var num2 = i < v2.Length ? int.Parse(v2[i], new System.Globalization.NumberFormatInfo()) : 0;
                    
                    if (num2 > num1)
                    {
                        return true;
                    }
                    
                    if (num2 < num1)
                    {
                        return false;
                    }
                }
        
                return false;
            }
            catch
            {
                // A part that int.Parse rejects, such as one too large for int, ends up here and
                // gives false.
                return false;
            }
        }
    }
}
