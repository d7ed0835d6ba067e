/*
 * Reads embedded resource text from an assembly, the executing one by default. The requested path
 * is used as a regular expression against the manifest resource names, and the first name that
 * matches, in the order the assembly lists them, is opened.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts.Providers;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace veldeRen.Providers;

[ExcludeFromCodeCoverage]
public class ManifestResourceProvider : IManifestResourceProvider
{
    private readonly Assembly _assembly;

    public ManifestResourceProvider(Assembly assembly = null)
    {
        _assembly = assembly ?? Assembly.GetExecutingAssembly();
    }

    public string GetResource(string resourcePath)
    {
        var resourceStream = GetResourceStream(resourcePath);

        if (resourceStream == null)
        {
            return string.Empty;
        }

        using var reader = new StreamReader(resourceStream);
        return reader.ReadToEnd();
    }

    private Stream GetResourceStream(string resourcePath)
    {
        string realResponsePath = ExistsLike(resourcePath);

        if (string.IsNullOrEmpty(realResponsePath))
        {
            // When no name matches, this throws FileNotFoundException, so GetResource returns an
            // empty string only when a matched name yields no stream.
            throw new FileNotFoundException("Resource with provided path don't exists");
        }

        return _assembly.GetManifestResourceStream(realResponsePath);
    }

    private string ExistsLike(string resourcePath)
    {
        // The pattern is neither anchored nor escaped: config.json matches
        // App.Resources.config.json, and its dot matches any character. Each match times out after
        // three seconds.
        return GetResourceList().FirstOrDefault(e => Regex.IsMatch(e, resourcePath, RegexOptions.None,
            System.TimeSpan.FromSeconds(3)));
    }

    private IEnumerable<string> GetResourceList()
    {
        return _assembly.GetManifestResourceNames();
    }
}
