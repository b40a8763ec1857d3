using System;
using System.Windows;
using CommonServiceLocator;
using SydeNo.Logging;
using SydeNo.Message;

namespace SydeNo.Exceptions
{
    /// <summary>
    /// Centralised, safe exception management utility for the whole application.
    /// Use it instead of scattered try/catch blocks that display raw stack traces.
    ///
    /// How to use
    /// ----------
    /// Simplest version:
    ///     catch (Exception exception) { SolnerexExceptionManager.HandleException(exception); }
    ///
    /// With a custom header / message:
    ///     SolnerexExceptionManager.HandleException(exception, LocalizationProvider.Get("CustomUserFriendlyMessage"));
    ///
    /// As a warning only (no modal dialog, just logged):
    ///     SolnerexExceptionManager.HandleException(exception, "Non-blocking warning message", ExceptionSeverity.Warning);
    /// </summary>
    public static class SolnerexExceptionManager
    {
        /// <summary>
        /// When true, error dialogs are never shown to the user - only logged.
        /// </summary>
        public static bool SilentMode { get; set; }

        /// <summary>
        /// Handles an exception of any type in a centralised and user-friendly way.
        /// Optionally displays a dialog, always logs it via the existing LoggerService.
        /// </summary>
        /// <param name="exception">The exception to handle.</param>
        /// <param name="userMessage">Friendly message shown to the user. Defaults to a localized "Unexpected error" message.</param>
        /// <param name="severity">Controls whether a dialog is shown or just logged.</param>
        /// <param name="context">Optional extra context (eg. file path, file name) for faster diagnostics.</param>
        /// <param name="callerMember">Automatically injected caller method name.</param>
        /// <param name="callerFile">Automatically injected caller file name.</param>
        /// <param name="callerLine">Automatically injected caller line number.</param>
        public static void HandleException(
            Exception exception,
            string userMessage = null,
            ExceptionSeverity severity = ExceptionSeverity.Error,
            string context = null,
            [System.Runtime.CompilerServices.CallerMemberName] string callerMember = "",
            [System.Runtime.CompilerServices.CallerFilePath] string callerFile = "",
            [System.Runtime.CompilerServices.CallerLineNumber] int callerLine = 0)
        {
            // A null exception is ignored entirely: nothing is logged and no dialog is shown.
            if (exception == null)
            {
                return;
            }

            // Always log the full detailed exception.
            try
            {
                // Resolution may return null before the locator is set up; logging is then
                // skipped, but the dialog may still appear.
                ILoggerService logger = TryGetInstance<ILoggerService>();
                string contextPart = string.IsNullOrEmpty(context)
                    ? string.Empty
                    : " " + context;

                // Example: callerFile "C:\src\Foo.cs", line 42, member "Load" gives "[Foo.cs:42
                // Load]"; only the file name is kept, not the full path.
                string logMessage =
                    $"[{System.IO.Path.GetFileName(callerFile)}:{callerLine} {callerMember}]"
                    + $"{contextPart} {userMessage}{Environment.NewLine}{exception}";

                // Both levels are logged; only Error goes to the error level, while Warning and
                // Information go to the info level.
                if (severity == ExceptionSeverity.Error)
                {
                    if (logger != null) logger.Error(logMessage);
                }
                else
                {
                    // Warning / Information: still written to the log for traceability.
                    if (logger != null) logger.Info(logMessage);
                }
            }
            catch
            {
                // Never throw out of the exception handler itself.
            }

            // Show dialog only for errors and when not in silent mode.
            if (severity != ExceptionSeverity.Error || SilentMode)
            {
                // Warnings and Information never reach the dialog, and SilentMode suppresses it
                // even for errors.
                return;
            }

            try
            {
                // An empty header from GetDefaultHeader still yields a dialog, just without the
                // heading text.
                string header = string.IsNullOrEmpty(userMessage)
                    ? GetDefaultHeader()
                    : userMessage;

                // Do NOT show stack trace to end-users; the detailed trace is in logs.
                string text = header + Environment.NewLine + Environment.NewLine + exception.GetBaseException().Message;

                // If no message service can be resolved, the error is only logged and the user
                // sees nothing.
                IMessageService messageService = TryGetInstance<IMessageService>();
                messageService?.ShowError(text, null);
            }
            catch
            {
                // Showing the message is best-effort only.
            }
        }

        private static string GetDefaultHeader()
        {
            try
            {
                // Falls back to an empty header if localisation throws, so the error handler
                // itself never fails here.
                return Localisation.LocalizationProvider.Get("UnexpectedErrorOccurred");
            }
            catch
            {
                return string.Empty; // some part of application may not be fully initialized yet
            }
        }

        private static T TryGetInstance<T>() where T : class
        {
            try
            {
                // Checking first avoids the exception ServiceLocator.Current throws when no
                // provider has been set.
                if (!ServiceLocator.IsLocationProviderSet)
                {
                    return null;
                }

                return ServiceLocator.Current.GetInstance<T>();
            }
            catch
            {
                // Any lookup failure, including an unregistered type, is treated the same as a
                // missing service.
                return null;
            }
        }
    }
}
