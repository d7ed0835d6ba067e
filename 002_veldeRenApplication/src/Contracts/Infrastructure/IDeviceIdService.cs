/*
 * Declares a synchronous source of the device id string.
 */
namespace veldeRen.Application.Contracts.Infrastructure;

public interface IDeviceIdService
{
    string GetDeviceId();
}
