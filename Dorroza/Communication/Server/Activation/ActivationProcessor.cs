using Dorroza.Activation.Site;
using Dorroza.Application;
using Dorroza.Communication.Server.Clients;
using Dorroza.Communication.Server.Connection;
using Dorroza.Logging;
using Microsoft.Extensions.Logging;

namespace Dorroza.Communication.Server.Activation;

/// <summary>
/// A processor of the activation process.
/// </summary>
class ActivationProcessor(
  IActivationsServiceClient activationServiceClient,
  IDeviceHostSystemIdProvider deviceHostSystemIdProvider,
  ISettingsEditor settingsEditor,
  ILogger<ActivationProcessor> logger) : IActivationProcessor
{
    private readonly IActivationsServiceClient _activationServiceClient = activationServiceClient;
    private readonly IDeviceHostSystemIdProvider _deviceHostSystemIdProvider = deviceHostSystemIdProvider;
    private readonly ILogger<ActivationProcessor> _logger = logger;
    private readonly ISettingsEditor _settingsEditor = settingsEditor;

    private string? _code;
    private DateTimeOffset? _expirationTime;

    /// <summary>
    /// Gets a value indicating whether the activation has already a code.
    /// </summary>
    private bool AlreadyHasCode => !string.IsNullOrEmpty(_code) && _expirationTime.HasValue;

    /// <summary>
    /// Gets a value indicating whether the activation code expired.
    /// </summary>
    private bool IsExpired => _expirationTime.HasValue && DateTimeOffset.UtcNow > _expirationTime.Value;

    /// <summary>
    /// Checks the activation status from the server.
    /// </summary>
    /// <param name="cancellationToken">A cancellation token.</param>
    /// <returns>Returns activation progress.</returns>
    public async Task<ActivationProgress?> CheckStatusAsync(CancellationToken cancellationToken = default)
    {
        // Without a code there is nothing to poll, so the caller gets null, as for a failed server
        // call.
        if (!AlreadyHasCode)
        {
            return null;
        }

        var systemId = await _deviceHostSystemIdProvider.GetSystemIdAsync(cancellationToken);

        // Expiry is checked locally before calling the server, so an expired code never reaches
        // the status endpoint and its state is cleared.
        if (IsExpired)
        {
            CleanUp();
            return ActivationProgress.Expired;
        }

        // Null here means the server call failed and was logged; it is not an activation outcome.
        var statusResult = await ExecuteSafeAsync(() => _activationServiceClient.CheckActivationStatusAsync(systemId, _code!, cancellationToken));

        if (statusResult == null)
        {
            return null;
        }

        if (statusResult.Success)
        {
            // Site and Device are assumed present whenever Success is true; a missing value throws
            // here.
            await _settingsEditor.SetSettingsAsync(statusResult.Site!.Value, statusResult.Device!.Value, cancellationToken);
            return ActivationProgress.Activated;
        }
        else
        {
            return ActivationProgress.PendingRedemption;
        }
    }
    
    private void CleanUp()
    {
        _code = null;
        _expirationTime = null;
    }
    
    /// <summary>
    /// Stops checking activation code.
    /// </summary>
    public void Stop()
    {
        CleanUp();
    }

    /// <summary>
    /// Gets the activation code.
    /// </summary>
    /// <param name="cancellationToken">A cancellation token.</param>
    /// <returns>Returns an activation code.</returns>
    public async Task<ActivationResult?> CreateActivationAsync(CancellationToken cancellationToken = default)
    {
        var systemId = await _deviceHostSystemIdProvider.GetSystemIdAsync(cancellationToken);

        var activationResult = await ExecuteSafeAsync(() => _activationServiceClient.CreateActivationAsync(systemId, cancellationToken));

        // A failed request leaves any previous code and expiry in place.
        if (activationResult != null)
        {
            _code = activationResult.Code;
            _expirationTime = activationResult.Expires;
        }

        return activationResult;
    }

    /// <summary>
    /// Only ServerCommunicationException is absorbed into a default result; any other exception
    /// propagates to the caller.
    /// </summary>
    private async Task<T?> ExecuteSafeAsync<T>(Func<Task<T?>> operation)
    {
        try
        {
            return await operation();
        }
        catch (ServerCommunicationException exception)
        {
            // An unreachable server is expected during polling, so it is only warned about rather
            // than reported as an error.
            if (exception.Result == ServerResult.NotAvailable)
            {
                _logger.LogWarning("Communication issue during activation process - server not available.");
            }
            else
            {
                _logger.LogAndReportError(exception, "Unexpected error during activation process while communicating with server.");
            }

            return default;
        }
    }
}
