/*
 * Keeps two separate lists of temporarily blocked paths, one for forward navigation and one for
 * back navigation. Callers check a path, suspend it, and then release it after a fixed delay.
 * Suspending is idempotent, so a path appears at most once in each list.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Helpers.Interfaces;

namespace veldeRen.Helpers;

[ExcludeFromCodeCoverage]
public class DisableMultipleTapHelper : IDisableMultipleTapHelper
{
    /// <summary>
    /// Delay in milliseconds before a suspended path is released.
    /// </summary>
    public int UnblockTime => 500;

    private readonly List<string> _blockedPaths = new();
    private readonly List<string> _blockedBackPaths = new();

    public bool IsPathBlocked(string path) => _blockedPaths.Contains(path);

    public void SuspendPath(string path)
    {
        if (!_blockedPaths.Contains(path))
        {
            _blockedPaths.Add(path);
        }
    }

    /// <summary>
    /// A path that is not blocked returns at once. A blocked one stays blocked for another 500 ms,
    /// then is removed.
    /// </summary>
    public async Task WaitAndUnblockPath(string path)
    {
        if (!_blockedPaths.Contains(path))
        {
            return;
        }
        
        await Task.Delay(UnblockTime);
        _blockedPaths.Remove(path);
    }
    
    public bool IsBackPathBlocked(string path) => _blockedBackPaths.Contains(path);

    public void SuspendBackPath(string path) 
    {
        // Unlike forward paths, null or empty back paths are never recorded.
        if (string.IsNullOrEmpty(path))
        {
            return;
        }
        
        if (!_blockedBackPaths.Contains(path))
        {
            _blockedBackPaths.Add(path);
        }
    }

    public async Task WaitAndUnblockBackPath(string path) 
    {
        if (!_blockedBackPaths.Contains(path))
        {
            return;
        }
        
        await Task.Delay(UnblockTime);
        _blockedBackPaths.Remove(path);
    }
}
