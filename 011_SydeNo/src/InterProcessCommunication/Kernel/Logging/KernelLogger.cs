/*
 * Holds the single logger shared by all kernel-side classes.
 */
using SydeNo.Logging;

namespace SydeNo.InterProcessCommunication.Kernel.Logging
{
    public static class KernelLogger
    {
        public static ILoggerService Logger = new LoggerService("KernelScage");
    }
}
