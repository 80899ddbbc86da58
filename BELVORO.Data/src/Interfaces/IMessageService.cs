/*
 * Shows a message, or a yes/no question, to the user.
 */
namespace BELVORO.Data.Interfaces
{
    public interface IMessageService
    {
        Task ShowMessageAsync(string title, string message);

        Task<bool> ShowYesNoMessageAsync(string title, string message);
    }
}
