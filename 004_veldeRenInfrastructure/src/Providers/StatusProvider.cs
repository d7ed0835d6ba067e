/*
 * Reads the backend status kept as serialized text in settings and deserializes it on every call.
 * Unlike the other providers, it does not check for empty text first.
 */
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Domain.Models.Backend.Status;

namespace veldeRen.Infrastructure.Providers;

public class StatusProvider : IStatusProvider
{
    private readonly ISettings _settings;
    private readonly ISerializationProvider _serializationProvider;

    public StatusProvider(ISettings settings, ISerializationProvider serializationProvider)
    {
        _settings = settings;
        _serializationProvider = serializationProvider;
    }

    public StatusResult GetStatus() => _serializationProvider.Deserialize<StatusResult>(_settings.Status);
}
