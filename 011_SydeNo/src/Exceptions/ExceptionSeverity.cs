/*
 * Enum of two severity levels, declared in order Warning (0) then Error (1).
 */
namespace SydeNo.Exceptions;

public enum ExceptionSeverity
{
    Warning,
    Error,
}
