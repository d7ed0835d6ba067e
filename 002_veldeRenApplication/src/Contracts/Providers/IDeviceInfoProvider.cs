/*
 * Contract to keep the screen on or off and to report an unsafe application environment.
 */
namespace veldeRen.Application.Contracts.Providers;

public interface IDeviceInfoProvider
{
    void SetKeepScreenOn(bool value);

    bool IsApplicationEnvironmentUnsafe();
}
