/*
 * Serializes access to an authorizer and keeps retrying authorization in the background.
 * AuthorizeAsync lets one caller at a time reach the authorizer through a one-slot semaphore.
 * Status, LastAuthenticated and StatusChanged are passed straight through to the authorizer. The
 * backgrounder, created around ProcessAsync, is driven by Start and Stop. ProcessAsync cancels the
 * backgrounder and returns -1 once status is Authorized; otherwise it returns RetryInterval.
 */
using Dorroza.Persistence.System;
using Dorroza.Threading;
using Microsoft.Extensions.Logging;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.Communication.Server.Authentication;

internal class AuthenticationService : IAuthenticationService, IDisposable
{
  /// <summary>
  /// One slot, so concurrent AuthorizeAsync calls queue rather than running registration or
  /// authentication twice. Dispose sets this to null, after which AuthorizeAsync throws a
  /// NullReferenceException.
  /// </summary>
  private SemaphoreSlim? _semaphore = new(1, 1);
  private readonly IAuthorizer _authorizer;
  private readonly IBackgrounder _backgrounder;
  internal int RetryInterval = 30000;

  public AuthenticationService(
    IAuthorizer authorizer,
    IBackgrounderFactory backgrounderFactory,
    ILogger<AuthenticationService> logger
  )
  {
    _authorizer = authorizer;
    _backgrounder = backgrounderFactory.Create(ProcessAsync, logger);
  }

  public DateTimeOffset? LastAuthenticated => _authorizer.LastAuthenticated;

  public AuthenticationStatus Status => _authorizer.Status;

  public event Action<AuthenticationStatus>? StatusChanged
  {
    // Handlers attach to the authorizer's own event, so they run inside its status changes.
    add => _authorizer.StatusChanged += value;
    remove => _authorizer.StatusChanged -= value;
  }

  public async Task<string?> AuthorizeAsync(CancellationToken cancellationToken)
  {
    // If the token is cancelled while waiting, this throws before the slot is taken, and the
    // finally below never runs.
    await _semaphore!.WaitAsync(cancellationToken);
    try { return await _authorizer.AuthorizeAsync(cancellationToken); }
    finally { _semaphore.Release(); }
  }

  public async Task ClearAuthorizationAsync(CancellationToken cancellationToken) =>
    await _authorizer.ClearAuthorizationAsync(cancellationToken);

  public async Task EvaluateRegistrationAsync(DeviceRegistration deviceRegistration) =>
   await _authorizer.EvaluateRegistrationAsync(deviceRegistration);

  public void Dispose()
  {
    if (_semaphore != null)
    {
      _semaphore.Dispose();
      _semaphore = null;
    }
    _backgrounder?.Dispose();
  }

  public void Start() => _backgrounder?.Start();

  public void Stop() => _backgrounder?.Stop();

  internal async Task<int> ProcessAsync(CancellationToken cancellationToken)
  {
    await AuthorizeAsync(cancellationToken);

    if (Status == AuthenticationStatus.Authorized)
    {
      // Once authorized, this stops further background runs; later token renewal happens on demand
      // through AuthorizeAsync.
      _backgrounder.Cancel();
      return -1;
    }

    return RetryInterval;
  }
}
