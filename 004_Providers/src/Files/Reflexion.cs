/*
 * Returns the entry assembly's file version, or an empty string when there is no entry assembly or
 * it has no file location.
 */
using System.Diagnostics;
using System.Reflection;

namespace Providers.Files;

public static class Reflexion
{
    public static string GetAppVersion()
    {
        var assemly = Assembly.GetEntryAssembly();

        if (string.IsNullOrEmpty(assemly?.Location))
        {
            return string.Empty;
        }
        var info = FileVersionInfo.GetVersionInfo(assemly.Location);

        return info.FileVersion;
    }
}
