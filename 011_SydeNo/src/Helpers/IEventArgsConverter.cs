/*
 * Converts an event argument object, with an optional parameter, into another object.
 */
namespace SydeNo.Helpers;

public interface IEventArgsConverter
{
    public object Convert(object value, object parameter);
}
