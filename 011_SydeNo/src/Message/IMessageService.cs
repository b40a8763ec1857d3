/*
 * Shows an error message; an omitted title is null, the string default.
 */
namespace SydeNo.Message;

public interface IMessageService
{
    void ShowError(string message, string title=default);
}
