using System.Reflection;
using veldeRen.Application.Behaviours;
using Microsoft.Extensions.DependencyInjection;

namespace veldeRen.Application;

public static class ApplicationServiceRegistration
{
    /// <summary>
    /// Registers the MediatR handlers of this part with the unhandled-exception behaviour, and the
    /// AutoMapper profiles of this part and of the given assembly (the app's own maps).
    /// </summary>
    public static IServiceCollection AddApplicationServices(this IServiceCollection services, Assembly assembly)
    {
        services.AddAutoMapper(typeof(ApplicationServiceRegistration).Assembly, assembly);
        services.AddMediatR(configuration =>
        {
            configuration.RegisterServicesFromAssembly(typeof(ApplicationServiceRegistration).Assembly);
            configuration.AddOpenBehavior(typeof(UnhandledExceptionBehaviour<,>));
        });

        return services;
    }
}
