/*
 * Builds the app's dependency container for integration tests against a backend server started on
 * its own. Property initialization starts the backend before the constructor body runs, so its URL
 * is known when settings and the network probe are registered. The constructor registers the
 * infrastructure with proxy types as its generic platform arguments. It then swaps those
 * registrations for interface proxies that return default values, and adds application services
 * and fixed test services. A caller's configure runs last so it can replace any of them, and
 * Dispose releases the container before stopping the backend.
 */
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Castle.DynamicProxy;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using veldeRen.Application;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.Rsa;
using veldeRen.Infrastructure;

namespace veldeRen.Tests.Infrastructure;

/// <summary>
/// 004 as the app joins it (AddInfrastructureServices + AddApplicationServices) against stubs/Backend on a
/// free loopback port. The phone's parts (the type arguments) answer defaults, except the few a job reads.
/// </summary>
public sealed class InfrastructureHost : IDisposable
{
    /// <summary>
    /// One shared generator, so the proxy types it builds are reused across hosts.
    /// </summary>
    private static readonly ProxyGenerator Generator = new();
    public WebApplication Backend { get; } = global::Backend.BackendServer.Start();
    public ServiceProvider Services { get; }
    /// <summary>
    /// The first bound address with a trailing slash, so paths such as pages/probe can be appended
    /// directly.
    /// </summary>
    public string BackendUrl => Backend.Urls.First() + "/";

    public InfrastructureHost(Action<IServiceCollection>? configure = null)
    {
        // A database of its own: neither an earlier host's nor an earlier run's rows.
        Realms.InteropConfig.DefaultStorageFolder = Directory.CreateTempSubdirectory("veldeRen-db-").FullName;
        var services = new ServiceCollection();
        var method = typeof(InfrastructureServiceRegistration).GetMethod(nameof(InfrastructureServiceRegistration.AddInfrastructureServices))!;
        // Each generic parameter of AddInfrastructureServices must have exactly one constraint, an
        // interface, or Single throws; a targetless proxy type for that interface satisfies the
        // constraint and becomes the type argument.
        var platformTypes = method.GetGenericArguments()
            .Select(a => Generator.ProxyBuilder.CreateInterfaceProxyTypeWithoutTarget(a.GetGenericParameterConstraints().Single(), Type.EmptyTypes, ProxyGenerationOptions.Default))
            .ToArray();
        // Arguments go by position: the collection, an encryption service whose key is null, and
        // null for the third parameter.
        method.MakeGenericMethod(platformTypes).Invoke(null, new object?[] { services, new NoEncryption(), null });
        // The generated proxy types have constructors that take interceptors, so the container
        // cannot build them alone. Each registration naming one is rebuilt as a factory that
        // creates an interface proxy with DefaultAnswer, keeping its service type and lifetime.
        // ToList copies the matches first because the loop changes the collection.
        foreach (var descriptor in services.Where(d => platformTypes.Contains(d.ImplementationType)).ToList())
        {
            services.Remove(descriptor);
            services.Insert(services.Count, new ServiceDescriptor(descriptor.ServiceType, _ => Generator.CreateInterfaceProxyWithoutTarget(descriptor.ServiceType, new DefaultAnswer()), descriptor.Lifetime));
        }
        global::ExternalConnector.ExternalConnector.Instance.SetNetworkProbeAddress(new Uri(BackendUrl + "pages/probe")).Build(services);
        services.AddApplicationServices(typeof(InfrastructureHost).Assembly);
        var appSettings = new Dictionary<string, string>
        {
            ["BACKEND_URL"] = BackendUrl,
            ["BACKEND_PUBLIC_KEY"] = RSA.Create(2048).ExportSubjectPublicKeyInfoPem(),
            ["DATABASE_SCHEMA_VERSION"] = "1"
        };
        // Registered after the infrastructure and application services, so these are what a single
        // GetRequiredService returns.
        services.AddSingleton<IAppSettingsService>(new FakeAppSettings(appSettings));
        services.AddSingleton<ISafeStoreService>(new MemoryStore());
        services.AddSingleton<IRsaService>(new KeyService());
        services.AddSingleton<ICloudMessagingService>(new FakeMessaging());
        services.AddSingleton<IVersioningProvider>(new FakeVersioning());
        services.AddSingleton<IUniqueDeviceIdProvider>(new FakeDeviceId());
        services.AddSingleton<IIocContainerProvider>(sp => new Container(sp));
        configure?.Invoke(services);
        Services = services.BuildServiceProvider();
    }

    public void Dispose()
    {
        Services.Dispose();
        // Dispose cannot await, so it blocks until the backend has stopped.
        Backend.StopAsync().GetAwaiter().GetResult();
    }

    /// <summary>
    /// Answers any call with a default. Task gets a completed task, and Task&lt;T&gt; a completed
    /// task holding default(T): false for Task&lt;bool&gt;, null for Task&lt;string&gt;. Other
    /// value types get their zero value, and void or reference returns stay null.
    /// </summary>
    private sealed class DefaultAnswer : IInterceptor
    {
        public void Intercept(IInvocation invocation)
        {
            var type = invocation.Method.ReturnType;
            if (type == typeof(Task)) invocation.ReturnValue = Task.CompletedTask;
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
                invocation.ReturnValue = typeof(Task).GetMethod(nameof(Task.FromResult))!.MakeGenericMethod(type.GetGenericArguments()[0])
                    .Invoke(null, new[] { type.GetGenericArguments()[0].IsValueType ? Activator.CreateInstance(type.GetGenericArguments()[0]) : null });
            else if (type.IsValueType && type != typeof(void)) invocation.ReturnValue = Activator.CreateInstance(type);
        }
    }

    private sealed class FakeAppSettings(Dictionary<string, string> values) : IAppSettingsService
    {
        public void Configure(string appSettingsName) { }
        /// <summary>
        /// Any key other than the three settings given throws KeyNotFoundException.
        /// </summary>
        public string GetConfigValue(string configValuePath) => values[configValuePath];
    }

    private sealed class MemoryStore : ISafeStoreService
    {
        /// <summary>
        /// Keyed only by Setting; the platform-specific arguments are ignored, and GetValue falls
        /// back to defaultValue when nothing was saved.
        /// </summary>
        private readonly Dictionary<Setting, string> _values = new();
        public void SaveValue(Setting setting, string value, bool iosUserDefaults = false, string androidPreferencesFileName = null, string iosKeyChainServiceName = null) => _values[setting] = value;
        public string GetValue(Setting setting, bool iosUserDefaults = false, string androidPreferencesFileName = null, string defaultValue = null, string iosKeyChainServiceName = null) => _values.GetValueOrDefault(setting, defaultValue);
        public void RemoveValue(Setting setting, bool iosUserDefaults = false, string androidPreferencesFileName = null) => _values.Remove(setting);
    }

    private sealed class KeyService : IRsaService
    {
        /// <summary>
        /// Creates a new 2048-bit pair on every call; PublicKeyBase64Encoded is Base64 of the PEM
        /// text's UTF-8 bytes, not of the raw key.
        /// </summary>
        public RsaKeyPair GetRsaKeyPair()
        {
            using var rsa = RSA.Create(2048);
            var publicKey = rsa.ExportSubjectPublicKeyInfoPem();
            return new RsaKeyPair { PublicKey = publicKey, PrivateKey = rsa.ExportPkcs8PrivateKeyPem(), PublicKeyBase64Encoded = Convert.ToBase64String(Encoding.UTF8.GetBytes(publicKey)) };
        }
        public RsaKeyPair MigrateRsaKeyPair(string apiKeys) => throw new NotSupportedException();
    }

    private sealed class NoEncryption : IRepositoryEncryptionService
    {
        public byte[] GetEncryptionKey() => null;
    }

    private sealed class FakeMessaging : ICloudMessagingService
    {
        public Task CheckIfValidAsync() => Task.CompletedTask;
        public Task<string> GetTokenAsync() => Task.FromResult("firebase-token");
    }

    private sealed class FakeVersioning : IVersioningProvider
    {
        public string GetCurrentSystemVersionString() => "SPOE_JALSANOR/1.0 (Android 14)";
        public bool VersionAllowed(string minimumAllowedVersion) => true;
    }

    private sealed class FakeDeviceId : IUniqueDeviceIdProvider
    {
        /// <summary>
        /// One random 32-hex-digit id per instance, so a host keeps the same device id across
        /// calls.
        /// </summary>
        private readonly string _id = Guid.NewGuid().ToString("N");
        public string GetUniqueDeviceId() => _id;
    }

    private sealed class Container(IServiceProvider provider) : IIocContainerProvider
    {
        public T Resolve<T>() where T : class => provider.GetRequiredService<T>();
    }
}
