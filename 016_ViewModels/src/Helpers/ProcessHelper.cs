/*
 * Opens manual pages and files or URLs through the operating system shell, and logs any failure
 * instead of throwing. OpenManual looks for the page in a Manual folder for the current UI
 * language beside the executable, falls back to the "en" folder when that file is missing, and
 * passes the result to OpenFileOrUrl. OpenFileOrUrl starts the target with shell execution.
 */
using System;
using System.Diagnostics;
using System.IO;
using CommonServiceLocator;
using SydeNo.Logging;
using WPFLocalizeExtension.Engine;

namespace ViewModels.Helpers;

public static class ProcessHelper
{
    public static void OpenManual(string page)
    {
        try
        {
            // A page such as "intro.html#setup" splits into file "intro.html" and anchor "#setup".
            // Without a '#', the anchor stays empty and the whole string is the file name.
            var anchorIndex = page.IndexOf('#');
            var anchor = anchorIndex >= 0 ? page[anchorIndex..] : string.Empty;
            var file = anchorIndex >= 0 ? page[..anchorIndex] : page;
            
            var baseDir = AppDomain.CurrentDomain.BaseDirectory;
            var localizedPath = Path.Combine(baseDir, "Manual", LocalizeDictionary.Instance.Culture.TwoLetterISOLanguageName, file);
            var fallbackPath = Path.Combine(baseDir, "Manual", "en", file);
            var path = File.Exists(localizedPath) ? localizedPath : fallbackPath;

            // With an anchor, the path is turned into an absolute file URI and the anchor is
            // appended to it, not to the plain path.
            if (anchor == string.Empty)
                OpenFileOrUrl(path);
            else
                OpenFileOrUrl(new Uri(path).AbsoluteUri + anchor);
        }
        catch (Exception e)
        {
            ServiceLocator.Current.GetInstance<ILoggerService>().Error(e.Message + ": " + e.StackTrace);
        }
    }

    public static void OpenFileOrUrl(string pathOrUrl)
    {
        try
        {
            Process.Start(new ProcessStartInfo { FileName = pathOrUrl, UseShellExecute = true });
        }
        catch (Exception e)
        {
            ServiceLocator.Current.GetInstance<ILoggerService>().Error(e.Message + ": " + e.StackTrace);
        }
    }
}
