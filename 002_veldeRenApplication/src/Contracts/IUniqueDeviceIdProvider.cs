/*
 * Declares a synchronous source of a unique device identifier string.
 */
namespace veldeRen.Application.Contracts;

public interface IUniqueDeviceIdProvider
{
    string GetUniqueDeviceId();
}
