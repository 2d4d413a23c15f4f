using Dorroza.Application;
using Dorroza.Persistence.System;

namespace Dorroza.Communication.Server.Authentication;

/// <summary>
/// Provides a device host system identifier that is read from the database.
/// </summary>
class DatabaseDeviceHostSystemIdProvider(ISystemRepository repository) : IDeviceHostSystemIdProvider
{
    private readonly ISystemRepository _repository = repository;

    /// <summary>
    /// Cached after the first successful read, so the repository is queried once per instance;
    /// concurrent first calls may each query it.
    /// </summary>
    private string? _systemId;

    /// <inheritdoc />
    public async Task<string> GetSystemIdAsync(CancellationToken cancellationToken)
    {
        // Only a null result is retried on a later call.
        if (_systemId == null)
        {
            _systemId = await _repository.GetSystemIdAsync(cancellationToken);
        }

        return _systemId;
    }
}
