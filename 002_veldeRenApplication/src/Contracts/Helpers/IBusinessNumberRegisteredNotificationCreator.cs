/*
 * Declares a synchronous creator of a notification for a registered business number.
 */
namespace veldeRen.Application.Contracts.Helpers;

public interface IBusinessNumberRegisteredNotificationCreator
{
    void Create(string businessNumber);
}
