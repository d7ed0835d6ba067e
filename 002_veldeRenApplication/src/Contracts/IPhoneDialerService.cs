/*
 * Places a call to the given number.
 */
namespace veldeRen.Application.Contracts;

public interface IPhoneDialerService
{
    void Call(string number);
}
