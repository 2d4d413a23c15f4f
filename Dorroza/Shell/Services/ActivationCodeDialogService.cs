/*
 * Runs an activation-code dialog. GenerateNewCodeAsync asks the server for a code,
 * StartCountdownAsync counts down to that code's expiry one second at a time, and the server's
 * progress event marks success. Every state change raises OnStateChanged so a view can re-read the
 * properties. Initialize must be called before success can be seen, and Dispose unsubscribes and
 * cancels any countdown. A countdown only runs after a code request has succeeded.
 */
using System.Threading;
using Microsoft.Extensions.Logging;
using Dorroza.Activation.Site;
using Dorroza.Communication.Server;
using Dorroza.Communication.Server.Activation;
using Dorroza.Logging;

namespace Dorroza.Shell.Services;

/// <summary>
///     Manages the state and logic for the activation code dialog.
/// </summary>
internal class ActivationCodeDialogService : IActivationCodeDialogService
{
    private readonly ILogger _logger;
    private readonly IServerCommunication _serverCommunication;
    private readonly IDelayService _delayService;
    private readonly ITimeProvider _timeProvider;
    private ActivationResult? _activationResult;
    private CancellationTokenSource? _countDownCancellationToken;
    private bool _disposed;
    private bool _error;
    private bool _isExpired;
    private bool _isLoading;
    private bool _isSucceed;
    private TimeSpan _timeRemaining;

    /// <summary>
    ///     Initializes a new instance of the <see cref="ActivationCodeDialogService"/> class with the specified server
    ///     communication and logger.
    /// </summary>
    /// <param name="serverCommunication">
    ///     The <see cref="IServerCommunication"/> instance.
    /// </param>
    /// <param name="logger">
    ///     The <see cref="ILogger"/> instance.
    /// </param>
    public ActivationCodeDialogService(IServerCommunication serverCommunication, ILogger<ActivationCodeDialogService> logger, IDelayService delayService, ITimeProvider timeProvider)
    {
        _serverCommunication = serverCommunication;
        _logger = logger;
        _delayService = delayService;
        _timeProvider = timeProvider;
        // Starts in the loading state so a view shows loading until the first code request
        // finishes.
        _isLoading = true;
    }

    /// <inheritdoc/>
    public event Action? OnStateChanged;

    /// <inheritdoc/>
    public void Initialize()
    {
        // Without this call IsSucceed never becomes true; Dispose removes the same handler.
        _serverCommunication.ActivationProgressChanged += ActivationStatusChanged;
    }

    /// <summary>
    ///     Disposes of the service and clears event handlers.
    /// </summary>
    public void Dispose()
    {
        // Makes Dispose idempotent; the flag also ends a running countdown loop after its current
        // one-second delay.
        if (_disposed)
        {
            return;
        }
        _disposed = true;

        _serverCommunication.ActivationProgressChanged -= ActivationStatusChanged;
        _countDownCancellationToken?.Cancel();
        _countDownCancellationToken?.Dispose();
    }

    /// <summary>
    ///     Cancels the current activation code.
    /// </summary>
    public void Cancel()
    {
        _serverCommunication.CancelActivation();
    }

    /// <inheritdoc/>
    public string? Code => _activationResult?.Code;

    /// <inheritdoc/>
    public TimeSpan TimeRemaining => _timeRemaining;

    /// <inheritdoc/>
    public bool IsExpired => _isExpired;

    /// <inheritdoc/>
    public bool IsLoading => _isLoading;

    /// <inheritdoc/>
    public bool IsSucceed => _isSucceed;

    /// <inheritdoc/>
    public bool Error => _error;

    private void ActivationStatusChanged(ActivationProgress status)
    {
        // Other progress values are ignored, and nothing here resets IsSucceed to false.
        if (status == ActivationProgress.Activated)
        {
            _isSucceed = true;
            NotifyStateChanged();
        }
    }

    /// <inheritdoc/>
    public async Task GenerateNewCodeAsync()
    {
        // Clears the previous code and flags first, so listeners see a loading state with no code
        // while the request runs.
        _isLoading = true;
        _isExpired = false;
        _error = false;
        _activationResult = null;
        NotifyStateChanged();

        try
        {
            _activationResult = await _serverCommunication.CreateActivationAsync();
        }
        catch (Exception ex)
        {
            // _activationResult stays null here, so Code is null and StartCountdownAsync returns
            // without counting.
            _error = true;
            _logger.LogAndReportError(ex, "Error while creating the activation code");
        }
        finally
        {
            // Runs on success and failure alike, so loading always ends with a notification.
            _isLoading = false;
            NotifyStateChanged();
        }
    }

    /// <summary>
    ///     Starts the countdown for the activation code expiration.
    /// </summary>
    /// <returns>
    ///     A task representing the asynchronous operation.
    /// </returns>
    public async Task StartCountdownAsync()
    {
        // Nothing to count down without a code; this also blocks restarting after expiry, because
        // expiry clears the code.
        if (_disposed || _activationResult == null)
        {
            return;
        }

        // A countdown started earlier sees its token cancelled at its next loop check and stops,
        // so only the newest loop keeps ticking.
        _countDownCancellationToken?.Cancel();
        _countDownCancellationToken?.Dispose();
        _countDownCancellationToken = new CancellationTokenSource();
        var token = _countDownCancellationToken.Token;

        // Computed once from the expiry and the local clock, then reduced by one second per tick
        // rather than re-read. Example: 2.5s left ticks to 1.5, 0.5 and then -0.5, three ticks,
        // before clamping to zero.
        _timeRemaining = _activationResult.Expires - _timeProvider.GetLocalNow();
        _isExpired = false;

        while (_timeRemaining > TimeSpan.Zero && !token.IsCancellationRequested)
        {
            await _delayService.Delay(TimeSpan.FromSeconds(1));
            // Disposal during the delay exits with no further notifications.
            if (_disposed)
            {
                return;
            }
            _timeRemaining = _timeRemaining.Subtract(TimeSpan.FromSeconds(1));
            NotifyStateChanged();
        }

        // Only expiry leads here with time at or below zero. A cancelled loop with time left
        // leaves the state untouched, and a code that has already expired expires at once with no
        // ticks.
        if (_timeRemaining <= TimeSpan.Zero)
        {
            _timeRemaining = TimeSpan.Zero;
            _isExpired = true;
            _activationResult = null;
            NotifyStateChanged();
        }
    }

    /// <summary>
    /// Handlers run synchronously on whichever thread changed the state.
    /// </summary>
    private void NotifyStateChanged()
    {
        OnStateChanged?.Invoke();
    }
}
