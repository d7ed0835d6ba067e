/*
 * Contract for an asynchronous application configuration step run through ConfigureAsync.
 */
namespace veldeRen.Configurators.Interfaces
{
    public interface IAppConfigurator
    {
        Task ConfigureAsync();
    }
}
