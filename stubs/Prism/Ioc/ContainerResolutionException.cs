// Stand-in for Prism.Ioc.ContainerResolutionException (Prism.Core): a type the container could not resolve.
namespace Prism.Ioc;

public class ContainerResolutionException : Exception
{
    private readonly Dictionary<Type, Exception> _errors = new();

    public ContainerResolutionException(Type serviceType, Exception innerException)
        : base($"An error occurred while resolving the type '{serviceType?.FullName}'.", innerException)
    {
        ServiceType = serviceType;
        CollectErrors(serviceType, innerException);
    }

    public Type ServiceType { get; }

    /// <summary>The types that failed, each with the error that stopped it: the requested one and any dependency found inside the cause.</summary>
    public IReadOnlyDictionary<Type, Exception> GetErrors() => _errors;

    private void CollectErrors(Type serviceType, Exception innerException)
    {
        if (serviceType is not null && innerException is not null)
        {
            _errors[serviceType] = innerException;
        }

        for (var ex = innerException; ex is not null; ex = ex.InnerException)
        {
            if (ex is ContainerResolutionException nested && nested.ServiceType is not null)
            {
                foreach (var error in nested.GetErrors())
                {
                    _errors.TryAdd(error.Key, error.Value);
                }
            }
        }
    }
}
