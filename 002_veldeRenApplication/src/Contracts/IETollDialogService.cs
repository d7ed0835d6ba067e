/*
 * Shows a named two-button dialog; the cancel handler is optional and defaults to null.
 */
namespace veldeRen.Application.Contracts;

public interface IETollDialogService
{
    Task ShowDialog(string name, string title, string description, string actionButtonTitle, string cancelButtonTitle, EventHandler actionButtonAction, EventHandler cancelAction = null);
}
