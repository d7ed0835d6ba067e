// Stand-in for Prism.Ioc.IContainerRegistry (Prism.Core): registrations made in RegisterTypes.
namespace Prism.Ioc;

public interface IContainerRegistry
{
    /// <summary>One instance per scope; the app has one scope, so one instance for the app.</summary>
    IContainerRegistry RegisterScoped<TFrom, TTo>() where TTo : TFrom;

    IContainerRegistry RegisterSingleton<TFrom, TTo>() where TTo : TFrom;

    /// <summary>A singleton made by the factory on first use.</summary>
    IContainerRegistry RegisterSingleton<T>(Func<IContainerProvider, T> factoryMethod);
}
