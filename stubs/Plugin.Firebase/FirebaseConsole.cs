// Stand-in for the Firebase console (Plugin.Firebase): where reports, events and remote config
// live. Reports and events go to the file named by FIREBASE_CONSOLE_LOG (else to Trace); remote
// config is read from FIREBASE_REMOTE_CONFIG, else remote-config.json next to this assembly.
using System.Diagnostics;

namespace Plugin.Firebase.Core;

internal static class FirebaseConsole
{
    private static readonly object Lock = new();

    public static void Write(string service, string line)
    {
        var entry = $"{DateTime.Now:O} [{service}] {line}";
        var path = Environment.GetEnvironmentVariable("FIREBASE_CONSOLE_LOG");

        if (string.IsNullOrEmpty(path))
        {
            Trace.WriteLine(entry);
            return;
        }

        lock (Lock)
        {
            File.AppendAllText(path, entry + Environment.NewLine);
        }
    }

    public static string RemoteConfigPath
    {
        get
        {
            var path = Environment.GetEnvironmentVariable("FIREBASE_REMOTE_CONFIG");

            return string.IsNullOrEmpty(path)
                ? Path.Combine(Path.GetDirectoryName(typeof(FirebaseConsole).Assembly.Location) ?? AppContext.BaseDirectory, "remote-config.json")
                : path;
        }
    }
}
