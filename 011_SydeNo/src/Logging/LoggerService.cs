/*
 * Configures NLog for the whole process in the constructor: every level from Debug to Fatal goes
 * to logs/<fileName>.log under the application folder, archived daily with at most ten archives.
 * Each new instance replaces the global configuration and the static Logger that every instance
 * writes through.
 */
using NLog;
using NLog.Config;
using NLog.Targets;

namespace SydeNo.Logging
{
    public class LoggerService : ILoggerService
    {
        public static Logger Logger { get; private set; }

        public LoggerService(string fileName)
        {
            LoggingConfiguration config = new LoggingConfiguration();
            FileTarget fileTarget = new FileTarget("${basedir}/logs/logfile")
            {
                FileName = "${basedir}/logs/" + fileName + ".log",
                Layout = "${date} | ${level} | ${message}",
                ArchiveFileName = "${basedir}/logs/archives/log.{#}.txt",
                ArchiveEvery = FileArchivePeriod.Day,
                MaxArchiveFiles = 10,


            };
            config.AddRule(LogLevel.Debug, LogLevel.Fatal, fileTarget);
            // Assigning the configuration applies it at once to all loggers.
            LogManager.Configuration = config;
            Logger = LogManager.GetCurrentClassLogger();
        }

        public void Info(string message)
        {
            Logger.Log(LogLevel.Info, message);
        }

        public void Error(string message)
        {
            Logger.Log(LogLevel.Error, message);
        }


        public void Debug(string message)
        {
            Logger.Log(LogLevel.Debug, message);
        }
    }
}
