// Stand-in for the phone (Android host): the phone's shell tools the app runs (getprop, pm), put first on the
// PATH of the app's process. A stock build answers release-keys and no root packages; a rooted one does not.
namespace Phone;

public static class ShellTools
{
    private static string? _folder;
    private static bool _rooted;

    public static bool Rooted
    {
        get => _rooted;
        set
        {
            _rooted = value;
            Write();
        }
    }

    public static void Install()
    {
        _folder = Directory.CreateTempSubdirectory("phone-tools-").FullName;
        AppDomain.CurrentDomain.ProcessExit += (_, _) => Directory.Delete(_folder, recursive: true);
        Write();
        Environment.SetEnvironmentVariable("PATH", _folder + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
    }

    private static void Write()
    {
        if (_folder == null) return;
        var packageName = Android.App.Application.Context.PackageName;
        Tool("getprop", $"[ \"$1\" = ro.build.tags ] && echo {(_rooted ? "test-keys" : Android.OS.Build.Tags)}");
        Tool("pm", $"echo package:{packageName}" + (_rooted ? "\necho package:eu.chainfire.supersu" : string.Empty));
    }

    private static void Tool(string name, string body)
    {
        var path = Path.Combine(_folder!, name);
        File.WriteAllText(path, "#!/bin/sh\n" + body + "\nexit 0\n");
        File.SetUnixFileMode(path, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
    }
}
