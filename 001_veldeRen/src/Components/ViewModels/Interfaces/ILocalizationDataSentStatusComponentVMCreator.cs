/*
 * Factory contract that produces a LocalizationDataSentStatusComponentVM through Create.
 */
namespace veldeRen.Components.ViewModels.Interfaces
{
    public interface ILocalizationDataSentStatusComponentVMCreator
    {
        LocalizationDataSentStatusComponentVM Create();
    }
}
