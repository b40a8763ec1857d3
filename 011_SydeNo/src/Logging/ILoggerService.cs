/*
 * Logging contract with three message levels: Info, Error and Debug.
 */
namespace SydeNo.Logging;

public interface ILoggerService
{
    void Info(string message);
    void Error(string message);
    void Debug(string message);
}
