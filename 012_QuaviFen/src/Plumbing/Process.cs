using System;

namespace QuaviFen
{
    /// <summary>
    /// Niveau de journalisation
    /// </summary>
    public enum LogLevel
    {
        DEBUG,
        Info,
        Warning,
        ERROR
    }

    public interface ILogger
    {
        void Log(LogLevel iMyLogLevel, string iStrMessage);

        void Log(LogLevel iMyLogLevel, string iStrMessage, Exception iEException);

        void LogAction(string parent, string message);
    }

    /// <summary>
    /// Journal du modèle : celui que l'hôte installe
    /// </summary>
    public static class Logger
    {
        public static ILogger Instance { get; set; }
    }

    public interface IExceptionManager
    {
        bool SilentMode { get; set; }
        bool ThrowMode { get; set; }
        bool NoisyMode { get; set; }

        void ManageException(Exception e, LogLevel level);
    }

    /// <summary>
    /// Gestion des exceptions du modèle : transmises au gestionnaire que l'hôte installe, sinon journalisées
    /// </summary>
    public static class ExceptionManager
    {
        public static IExceptionManager Manager { get; set; }

        public static void ManageException(Exception e, LogLevel level = LogLevel.Warning)
        {
            if (Manager != null)
                Manager.ManageException(e, level);
            else
                Logger.Instance?.Log(level, e.Message, e);
        }
    }
}
