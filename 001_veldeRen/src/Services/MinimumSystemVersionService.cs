/*
 * Decides whether the app's build number meets a required minimum, treating every doubtful case as
 * supported. A missing minimum, an empty build, an unparsable value or a thrown exception all
 * return true.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts;

namespace veldeRen.Services;

[ExcludeFromCodeCoverage]
public class MinimumSystemVersionService : IMinimumSystemVersionService
{
    private readonly IApplicationVersionProvider _applicationVersionProvider;

    public MinimumSystemVersionService(IApplicationVersionProvider applicationVersionProvider)
    {
        _applicationVersionProvider = applicationVersionProvider;
    }
    
    public bool IsCurrentSystemVersionSupported(string minimumSystemVersion)
    {
        if (string.IsNullOrEmpty(minimumSystemVersion))
        {
            return true;
        }
        
        try
        {
            if (string.IsNullOrEmpty(_applicationVersionProvider.Build))
            {
                return true;
            }

            // Both values must parse as whole numbers. Build "120" with minimum "115" returns
            // true, while minimum "1.2" fails to parse and falls through to return true.
            if (int.TryParse(_applicationVersionProvider.Build, out int currentVersion) && 
                int.TryParse(minimumSystemVersion, out int requiredVersion))
            {
                return currentVersion >= requiredVersion;
            }
        }
        catch
        {
            return true;
        }
        
        return true;
    }
}
