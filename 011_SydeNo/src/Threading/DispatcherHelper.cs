using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace SydeNo.Threading
{
    /// <summary>
    /// Provides helper methods for safe dispatcher operations, including safe invocation of actions and functions on the UI
    /// thread.
    /// </summary>
    /// <remarks>These extension methods are designed to prevent common exceptions that can occur when
    /// interacting with dispatchers, such as when the dispatcher is shutting down or a task is canceled. All methods
    /// check for dispatcher state and cancellation before attempting to schedule work, and they gracefully handle
    /// exceptions, logging errors if a logger is available. Use these methods to ensure robust and safe cross-thread
    /// operations in WPF or similar dispatcher-based applications.</remarks>
    public static class DispatcherHelper
    {
        /// <summary>
        /// Executes the specified action on the dispatcher, either synchronously if the calling thread has access to the
        /// dispatcher, or asynchronously otherwise. Handles exceptions and cancellation scenarios safely.
        /// </summary>
        /// <remarks>If the dispatcher has started shutting down or has finished shutting down, the action
        /// will not be executed. Exceptions related to task cancellation or invalid operations are silently ignored. Any
        /// other exceptions are logged using the application's service locator if available. This method is useful for
        /// ensuring that actions are safely executed on the UI thread in multi-threaded environments.</remarks>
        /// <param name="dispatcher">The dispatcher on which to execute the action. Cannot be null.</param>
        /// <param name="action">The action to execute on the dispatcher thread. Cannot be null.</param>
        /// <param name="cancellationToken">An optional cancellation token that can be used to cancel the operation before it is executed.</param>
        /// <param name="priority">The priority at which the action should be executed relative to other tasks in the dispatcher queue. The default
        /// is Normal.</param>
        public static void SafeInvoke(this Dispatcher dispatcher, Action action,
                                                CancellationToken cancellationToken = default,
                                                DispatcherPriority priority = DispatcherPriority.Normal)
        {
            // Every failure is absorbed, so the caller cannot tell whether the action ran. Off the
            // UI thread the action is only queued, and its later exceptions are not caught here.
            try
            {
                // Vérifier l'annulation
                if (cancellationToken.IsCancellationRequested)
                    return;

                // Vérifier que le dispatcher est vivant
                if (dispatcher.HasShutdownStarted || dispatcher.HasShutdownFinished)
                    return;

                // On the dispatcher thread the action runs at once and in line. Queuing it there
                // instead would make it run after the caller returns.
                if (dispatcher.CheckAccess())
                {
                    // Sur le bon thread, exécuter directement
                    action();
                }
                else
                {
                    dispatcher.BeginInvoke(action, priority);
                }
            }
            catch (TaskCanceledException) {} // Opération annulée, ignorer
            catch (InvalidOperationException) {} // Dispatcher fermé
            catch (Exception ex) // Autres exceptions
            {
                // Log l'erreur si nécessaire, mais ne pas propager
                try
                {
                    // Logging is best-effort; a missing locator or logger must not turn an
                    // absorbed error into a new exception.
                    var logger = CommonServiceLocator.ServiceLocator.Current.GetInstance<Logging.ILoggerService>();
                    logger?.Error($"Erreur lors de l'invocation du dispatcher: {ex.Message}");
                }
                catch {}
            }
        }

        /// <summary>
        /// Executes the specified function on the dispatcher, either synchronously if the calling thread has access to
        /// the dispatcher, or asynchronously otherwise. Ensures safe invocation by handling thread access, dispatcher
        /// shutdown, and cancellation scenarios.
        /// </summary>
        /// <remarks>If the dispatcher is not accessible from the calling thread, the method invokes the
        /// function on the dispatcher and waits for the result. If invocation fails due to shutdown or cancellation, the
        /// method returns default(T). Exceptions are caught and logged if a logger is available; no exceptions are
        /// propagated to the caller.</remarks>
        /// <typeparam name="T">The type of the result returned by the function.</typeparam>
        /// <param name="dispatcher">The dispatcher on which the function will be invoked.</param>
        /// <param name="func">The function to execute. This function returns a result of type T.</param>
        /// <param name="cancellationToken">A token to monitor for cancellation requests. If cancellation is requested, the method returns default(T)
        /// without executing the function.</param>
        /// <param name="priority">The priority at which the function should be invoked relative to other pending operations on the dispatcher.</param>
        /// <returns>The result of invoking the specified function on the dispatcher, or default(T) if invocation is
        /// canceled, the dispatcher is shutting down, or an exception occurs.</returns>
        public static T SafeInvoke<T>(this Dispatcher dispatcher, Func<T> func,
                                                                CancellationToken cancellationToken = default,
                                                                DispatcherPriority priority = DispatcherPriority.Normal)
        {
            try
            {
                if (cancellationToken.IsCancellationRequested)
                    return default(T);

                if (dispatcher.HasShutdownStarted || dispatcher.HasShutdownFinished)
                    return default(T);

                // Running directly on the owning thread avoids a blocking Invoke onto the caller's
                // own thread.
                if (dispatcher.CheckAccess())
                {
                    return func();
                }

                // Blocks for up to 30 seconds. A timeout or cancellation ends in a caught
                // exception, and default(T) comes back.
                return dispatcher.Invoke(func, priority, cancellationToken, TimeSpan.FromSeconds(30));
            }
            catch (TaskCanceledException) { return default(T); }
            catch (InvalidOperationException) { return default(T); }
            catch (Exception ex)
            {
                try
                {
                    var logger = CommonServiceLocator.ServiceLocator.Current.GetInstance<Logging.ILoggerService>();
                    logger?.Error($"Erreur lors de l'invocation du dispatcher: {ex.Message}");
                }
                catch {}
                // default(T) is also what a successful func might return, so callers cannot tell
                // failure from a real result.
                return default(T);
            }
        }

        /// <summary>
        /// Determines whether the specified dispatcher is operational and has not started or completed shutdown.
        /// </summary>
        /// <param name="dispatcher">The dispatcher to check for operational status. Can be null.</param>
        /// <returns>true if the dispatcher is not null and has neither started nor finished shutting down; otherwise, false.</returns>
        public static bool IsOperational(this Dispatcher dispatcher)
        {
            // Unlike SafeInvoke, this accepts a null dispatcher and reports it as not operational.
            return dispatcher != null &&
                   !dispatcher.HasShutdownStarted &&
                   !dispatcher.HasShutdownFinished;
        }
    }
}
