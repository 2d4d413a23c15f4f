using Dorroza.Activation.Site;
using Dorroza.Threading;
using Microsoft.Extensions.Logging;

namespace Dorroza.Communication.Server.Activation;

/// <summary>
/// A server activation service.
/// </summary>
class ActivationService : IActivationService
{
    public event Action<ActivationProgress>? ActivationProgressChanged;

    private readonly IActivationProcessor _activationProcessor;
    private readonly IBackgrounder _backgrounder;
    private readonly ILogger _logger;
    private ActivationProgress? _previousStatus;
    private bool _stopped;

    /// <summary>
    /// Polling period in milliseconds while a code is pending redemption.
    /// </summary>
    internal const int CheckStatusInterval = 500;

    /// <summary>
    /// Initializes a new instance of the <see cref="ActivationService" /> class.
    /// </summary>
    /// <param name="activationProcessor">An activation processor.</param>
    /// <param name="backgrounderFactory">A backgrounder factory.</param>
    /// <param name="logger">A logger.</param>
    public ActivationService(
      IActivationProcessor activationProcessor,
      IBackgrounderFactory backgrounderFactory,
      ILogger<ActivationService> logger)
    {
        _activationProcessor = activationProcessor;
        // The backgrounder calls ProcessAsync repeatedly, waiting the returned number of
        // milliseconds; -1 ends the loop.
        _backgrounder = backgrounderFactory.Create(ProcessAsync, logger);
        _logger = logger;
    }

    /// <summary>
    /// Gets a new activation code.
    /// </summary>
    /// <returns>An activation result.</returns>
    public async Task<ActivationResult?> CreateActivationAsync()
    {
        _logger.LogDebug("Starting the activation service.");

        // Reset before requesting a code so a new activation reports its first status even if it
        // equals the previous run's last one.
        Initialize();

        var result = await _activationProcessor.CreateActivationAsync();

        // Polling starts only when a code was obtained, and is not started twice.
        if (result != null  &&  !_backgrounder.IsRunning)
        {
            _backgrounder.Start();
        }

        return result;
    }

    private void Initialize()
    {
        _previousStatus = null;
        _stopped = false;
    }

    /// <summary>
    /// Checks for status changes.
    /// </summary>
    /// <param name="cancellationToken">A cancellation token.</param>
    /// <returns>Number of milliseconds to wait after the last attempt.</returns>
    internal async Task<int> ProcessAsync(CancellationToken cancellationToken)
    {
        if (_stopped)
        {
            return -1;
        }
        
        _logger.LogDebug("Checking the activation status.");

        var status = await _activationProcessor.CheckStatusAsync(cancellationToken);

        _logger.LogDebug("The activation status is: {Status}.", status);

        // A missing code or failed server call raises no event; polling continues while the code
        // has not been reported yet or was last reported as pending redemption.
        if (status == null)
        {
            return _previousStatus is null or ActivationProgress.PendingRedemption ? CheckStatusInterval : -1;
        }

        if (status == ActivationProgress.Expired)
        {
            // Stops the processor and backgrounder before the Expired notification is raised.
            CancelActivation();
        }

        NotifyActivationStatusChanged(status.Value);

        return TranslateStatusToTimeOut(status.Value);
    }

    private int TranslateStatusToTimeOut(ActivationProgress status)
    {
        // Only a pending code keeps polling; Activated and Expired both end the loop.
        if (status == ActivationProgress.PendingRedemption)
        {
            return CheckStatusInterval;
        }
        else
        {
            return -1;
        }
    }

    private void NotifyActivationStatusChanged(ActivationProgress status)
    {
        // Repeated identical statuses from successive polls raise the event only once.
        if (_previousStatus == status)
        {
            return;
        }
        
        _previousStatus = status;

        ActivationProgressChanged?.Invoke(status);
    }

    /// <summary>
    /// Cancels the current activation operation.
    /// </summary>
    public void CancelActivation()
    {
        _logger.LogDebug("Stopping the activation service.");

        // Set first so a ProcessAsync already in progress returns -1 on its next run.
        _stopped = true;
        _activationProcessor.Stop();
        _backgrounder.Stop();
    }
}
