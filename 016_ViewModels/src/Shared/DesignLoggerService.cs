/*
 * Logger whose Info, Error and Debug methods all ignore their message, so nothing is recorded.
 */
using SydeNo.Logging;

namespace ViewModels.Shared
{
    public class DesignLoggerService : ILoggerService
    {
        public void Info(string message)
        {

        }

        public void Error(string message)
        {
        }

        public void Debug(string message)
        {
        }
    }
}
