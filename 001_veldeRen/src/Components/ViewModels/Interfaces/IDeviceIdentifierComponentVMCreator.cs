/*
 * Factory contract that produces a DeviceIdentifierComponentVM through Create.
 */
namespace veldeRen.Components.ViewModels.Interfaces
{
    public interface IDeviceIdentifierComponentVMCreator
    {
        DeviceIdentifierComponentVM Create();
    }
}
