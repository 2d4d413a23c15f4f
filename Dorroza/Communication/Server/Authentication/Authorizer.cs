/*
 * Gets and caches a bearer access token for this device. On its first attempt it loads stored
 * registration and authorization records and checks them. If no valid registration is held, it
 * registers with the server. It then authenticates with the registration's auth code to obtain a
 * token, storing each record with a verification hash. AuthorizeAsync drives the steps and reuses
 * a cached token until shortly before expiry. Progress is tracked in _status, and SetStatus raises
 * StatusChanged on every change. EvaluateRegistrationAsync drops the registration and token when
 * the server reports the device deleted or replaced. That leaves RegistrationReset, under which
 * AuthorizeAsync returns null.
 */
using Dorroza.Application;
using Dorroza.Authentication.Site;
using Dorroza.Communication.Server.Clients;
using Dorroza.Communication.Server.Connection;
using Dorroza.Logging;
using Dorroza.Persistence;
using Dorroza.Persistence.System;
using Dorroza.Registration.Site;
using Microsoft.Extensions.Logging;
using System.Security.Cryptography;

namespace Dorroza.Communication.Server.Authentication;

internal class Authorizer : IAuthorizer
{
  /// <summary>
  /// A cached token is treated as expired this long before its Expiration. For example, an expiry
  /// of 12:00:00 is reused only while the current time is before 11:59:55.
  /// </summary>
  private const int ExpiryThresholdMilliseconds = 5000;
  private const int RetryIntervalMilliseconds = 5000;
  private readonly IAuthenticationServiceClient _authenticationServiceClient;
  private Dorroza.Persistence.System.Authorization? _authorization;
  private readonly ITimeProvider _currentTime;
  private readonly IDeviceHostConfigProperties _deviceHostConfigProperties;
  private readonly IDeviceHostRuntimeProperties _deviceHostRuntimeProperties;
  private readonly IDeviceHostSystemIdProvider _deviceHostSystemIdProvider;
  /// <summary>
  /// Null until the first real attempt, so it also decides whether InitializeAsync runs. It is
  /// updated only when an attempt got past the throttle.
  /// </summary>
  private DateTimeOffset? _lastAttempt;
  private DateTimeOffset? _lastAuthenticated;
  private readonly ILogger<Authorizer> _logger;
  private Dorroza.Persistence.System.Registration? _registration;
  private readonly IRegistrationsServiceClientInternal _registrationServiceClient;
  private readonly ISystemRepository _repository;
  private AuthenticationStatus _status;

  public Authorizer(
    ISystemRepository repository,
    IRegistrationsServiceClientInternal registrationServiceClient,
    IAuthenticationServiceClient authenticationServiceClient,
    IDeviceHostConfigProperties deviceHostConfigProperties,
    IDeviceHostRuntimeProperties deviceHostRuntimeProperties,
    IDeviceHostSystemIdProvider deviceHostSystemIdProvider,
    ITimeProvider currentTime,
    ILogger<Authorizer> logger
  )
  {
    _authenticationServiceClient = authenticationServiceClient;
    _currentTime = currentTime;
    _deviceHostConfigProperties = deviceHostConfigProperties;
    _deviceHostRuntimeProperties = deviceHostRuntimeProperties;
    _deviceHostSystemIdProvider = deviceHostSystemIdProvider;
    _logger = logger;
    _registrationServiceClient = registrationServiceClient;
    _repository = repository;
    _status = AuthenticationStatus.Pending;
  }

  public DateTimeOffset? LastAuthenticated => _lastAuthenticated;

  public AuthenticationStatus Status => _status;

  public event Action<AuthenticationStatus>? StatusChanged;

  public async Task<string?> AuthorizeAsync(CancellationToken cancellationToken)
  {
    // Early returns (reset, cached token, throttled) leave this false, so they do not push
    // _lastAttempt forward and lengthen the wait.
    bool attempted = false;
    try
    {
      if (_status == AuthenticationStatus.RegistrationReset)
        return null;

      // if we have an existing authorization
      if (_authorization is not null)
      {
        // return it if it isn't past expiry threshold
        if (_authorization.Expiration.AddMilliseconds(-ExpiryThresholdMilliseconds) > _currentTime.GetLocalNow())
        {
          _logger.LogTrace("Using non-expired token.");
          return _authorization.AccessToken;
        }

        // otherwise delete it
        _logger.LogTrace("Deleting expired token.");
        // The expired token is removed from the store and from memory before a new one is
        // requested.
        await _repository.DeleteAuthorizationAsync(cancellationToken);
        _authorization = null;
      }

      // check to see whether we are within our retry interval
      if (_lastAttempt.HasValue)
      {
        DateTimeOffset past = _lastAttempt.Value.AddMilliseconds(RetryIntervalMilliseconds);
        // Uses >=, so with a last attempt at 10:00:00, every call up to and including 10:00:05
        // returns null without contacting the server.
        if (past >= _currentTime.GetLocalNow())
        {
          _logger.LogTrace("Not time to retry yet.");
          return null;
        }
      }

      attempted = true;
      // The steps below report failure by moving status away from Pending, so it must be Pending
      // before they run.
      SetStatus(AuthenticationStatus.Pending);

      // if we have never attempted authorization, then initialize
      if (!_lastAttempt.HasValue)
      {
        // initialize at least once, abort if failure or success
        await InitializeAsync(cancellationToken);
        // Runs only on the first attempt. Authorized means a stored token was loaded and is
        // returned. Failure means a tampered record, and null is returned. Later attempts skip
        // this block, set Pending again, and try registering.
        if (_status != AuthenticationStatus.Pending)
          return _authorization?.AccessToken;
      }

      // if we don't have a registration, we need one
      if (_registration is null)
      {
        _logger.LogDebug("Registering");
        // On failure _registration stays null, so the next allowed attempt registers again.
        await RegisterAsync(cancellationToken);

        // if there was a registration failure, abort the entire process
        // until enough time has passed to attempt registration again.
        if (_status != AuthenticationStatus.Pending)
          return null;
      }

      _logger.LogDebug("Authenticating");
      await AuthenticateAsync(cancellationToken);

      // AuthenticateAsync sets Authorized only after storing _authorization, so the null-forgiving
      // access holds.
      return Status == AuthenticationStatus.Authorized ? _authorization!.AccessToken : null;
    }
    catch (OperationCanceledException)
    {
      // pass this on without logging since it's not an error.      
      throw;
    }
    catch (Exception)
    {
      // A status already set by a step is kept; only an unfinished Pending becomes Failure. The
      // exception still reaches the caller.
      if (_status == AuthenticationStatus.Pending)
        SetStatus(AuthenticationStatus.Failure);
      throw;
    }
    finally { if (attempted) _lastAttempt = DateTimeOffset.UtcNow; }
  }

  public async Task EvaluateRegistrationAsync(DeviceRegistration deviceRegistration)
  {
    // Acts only when a registration is held. A registration that is not deleted and has the same
    // SystemId is kept unchanged.
    if (_registration is not null)
    {
      if (deviceRegistration.Deleted.HasValue)
      {
        _logger.LogWarning("Deleting existing registration due to deleted.");
      }
      else if (_registration.SystemId != deviceRegistration.SystemId)
      {
        _logger.LogWarning("Deleting existing registration due to replaced.");
      }
      else
      {
        return; // registration still good
      }

      // Uses a default token, so this cleanup cannot be cancelled midway.
      await _repository.DeleteRegistrationAsync(default);
      _registration = null;
      // Passing false skips the Pending change, so subscribers see a single move straight to
      // RegistrationReset.
      await ClearAuthorizationCoreAsync(false, default);
      SetStatus(AuthenticationStatus.RegistrationReset);
    }
  }

  public async Task ClearAuthorizationAsync(CancellationToken cancellationToken)
  {
    // Moves status to Pending only when a token was actually dropped. That lets the next
    // AuthorizeAsync authenticate again with the held registration.
    await ClearAuthorizationCoreAsync(true, cancellationToken);
  }

  private async Task AuthenticateAsync(CancellationToken cancellationToken)
  {
    // Precondition: AuthorizeAsync calls this only once _registration is set.
    string authCode = _registration!.AuthCode;

    Version version = _deviceHostRuntimeProperties.Version;
    string systemId = await _deviceHostSystemIdProvider.GetSystemIdAsync(cancellationToken);

    AuthenticationInfo request = new(_registration.Site, _registration.Device, systemId, authCode, version);

    AuthenticationResult response;
    try
    {
      response = await _authenticationServiceClient.AuthenticateAsync(request, cancellationToken);
    }
    catch (ServerCommunicationException ex)
    {
      // Unavailable servers are logged as warnings; other results are logged and reported as
      // errors. Both end in CommunicationError, and AuthorizeAsync returns null.
      if (ex.Result == ServerResult.NotAvailable)
        _logger.LogWarning("Communication issue when attempting server authentication: {Message}", ex.Message);
      else
        _logger.LogAndReportError(ex, "Unexpected error when attempting server authentication.");

      SetStatus(AuthenticationStatus.CommunicationError);
      return;
    }

    // Any code other than Success ends in Failure, with nothing stored.
    if (response.Code != AuthenticationResultCode.Success)
    {
      _logger.LogCritical("Attempt to authenticate device returned '{Error}' from server.", response.Code);
      SetStatus(AuthenticationStatus.Failure);
    }
    else
    {
      // Storing comes before Authorized, so no observer sees Authorized while _authorization is
      // null.
      await SaveAuthorizationAsync(_registration.Id, response.Token, cancellationToken);
      SetStatus(AuthenticationStatus.Authorized);
    }
  }

  private async Task ClearAuthorizationCoreAsync(bool updateStatus, CancellationToken cancellationToken)
  {
    if (_authorization is not null)
    {
      _logger.LogWarning("Abandoning existing authorization.");
      await _repository.DeleteAuthorizationAsync(cancellationToken);
      _authorization = null;
      if (updateStatus)
        SetStatus(AuthenticationStatus.Pending);
    }
  }

  private async Task InitializeAsync(CancellationToken cancellationToken)
  {
    _logger.LogDebug("Initializing authorizer.");

    // make sure the repository is initialized
    await _repository.InitializeAsync(cancellationToken);

    _logger.LogDebug("Loading existing registration.");

    // load/validate any existing registration
    await LoadAndValidateRegistrationAsync(cancellationToken);

    _logger.LogDebug("Loading existing authorization.");
    
    // load/validate any existing authorization
    await LoadAndValidateExistingAuthorizationAsync(cancellationToken);
  }

  private async Task LoadAndValidateExistingAuthorizationAsync(CancellationToken cancellationToken)
  {
    // get the last authentication time
    DateTimeOffset? lastAuthenticated = await _repository.GetLastAuthenticatedAsync(cancellationToken);
    // Copied even when null, so LastAuthenticated reflects the store after startup.
    _lastAuthenticated = lastAuthenticated;

    // if we have authenticated at least once
    if (lastAuthenticated.HasValue)
    {
      // get the authorization
      Dorroza.Persistence.System.Authorization? authorization = await _repository.GetAuthorizationAsync(cancellationToken);
      if (authorization is not null)
      {
        // validate
        if (authorization.Verification != authorization.GenerateVerificationHash() && authorization.Verification != authorization.GenerateVerificationHashOld())
        {
          _logger.LogAndReportCritical("Authorization record appears to have been tampered with.");
          await _repository.DeleteAuthorizationAsync(cancellationToken);
          SetStatus(AuthenticationStatus.Failure);
        }
        else if (authorization.Registration != _registration?.Id) // does it belong to a different registration?
        {
          _logger.LogDebug("Deleting authorization belonging to a different registration.");
          await _repository.DeleteAuthorizationAsync(cancellationToken);
        }
        else if (authorization.Expiration <= DateTimeOffset.UtcNow)  // has the authorization expired?
        {
          _logger.LogDebug("Deleting expired authorization.");
          await _repository.DeleteAuthorizationAsync(cancellationToken);
        }
        else if (authorization.Expiration > DateTimeOffset.UtcNow)  // is the authorization still good?
        {
          _logger.LogTrace("Existing authorization loaded.");
          _authorization = authorization;
          // Authorized here makes AuthorizeAsync return this token straight after initialization.
          SetStatus(AuthenticationStatus.Authorized);
        }
      }
    }
  }

  private async Task LoadAndValidateRegistrationAsync(CancellationToken cancellationToken)
  {
    Dorroza.Persistence.System.Registration? registration = await _repository.GetRegistrationAsync(cancellationToken);
    if (registration is not null)
    {
      // validate
      if (registration.Verification != registration.GenerateVerificationHash())
      {
        _logger.LogAndReportCritical("Registration record appears to have been tampered with.");
        await _repository.DeleteRegistrationAsync(cancellationToken);
        SetStatus(AuthenticationStatus.Failure);
      }
      else if (registration.Site != _deviceHostConfigProperties.Site)
      {
        _logger.LogWarning("Abandoning registration due to Site ID change.");
        await _repository.DeleteRegistrationAsync(cancellationToken);
      }
      else if (registration.Device != _deviceHostConfigProperties.Number)
      {
        _logger.LogWarning("Abandoning registration due to Device ID change.");
        await _repository.DeleteRegistrationAsync(cancellationToken);
      }
      else
      {
        string registrationSystemId = registration.SystemId;
        // Uses CancellationToken.None, so cancellation cannot interrupt this lookup.
        string deviceHostSystemId = await _deviceHostSystemIdProvider.GetSystemIdAsync(CancellationToken.None);

        if (registrationSystemId != deviceHostSystemId)
        {
          _logger.LogWarning("Abandoning registration due to System ID change.");
          await _repository.DeleteRegistrationAsync(cancellationToken);
        }
        else
        {
          _logger.LogTrace("Existing registration loaded");
          // Kept only when the hash, site, device number and system id all match.
          _registration = registration;
        }
      }
    }
  }

  private async Task RegisterAsync(CancellationToken cancellationToken)
  {
    Version version = _deviceHostRuntimeProperties.Version;
    string systemId = await _deviceHostSystemIdProvider.GetSystemIdAsync(cancellationToken);

    // The request is built from the configured site and device number plus the current system id
    // and version. SaveRegistrationAsync later stores that same system id.
    RegisterRequest request = new(_deviceHostConfigProperties.Site, _deviceHostConfigProperties.Number, systemId, version);

    _logger.LogDebug("Registering Site={Site},Device={Device},SystemId={SystemId},Version={Version}", request.Site, request.Device, request.SystemId, request.Version);

    RegisterResult result;
    try
    {
      result = await _registrationServiceClient.RegisterAsync(request, cancellationToken);
    }
    catch (ServerCommunicationException ex)
    {
      if (ex.Result == ServerResult.NotAvailable)
        _logger.LogWarning("Communication issue when attempting server registration: {Message}", ex.Message);
      else
        _logger.LogAndReportError(ex, "Unexpected error when attempting server registration.");

      SetStatus(AuthenticationStatus.CommunicationError);
      return;
    }

    if (result.ResultCode != RegisterResultCode.Success)
    {
      _logger.LogCritical("Attempt to register device returned '{Error}' from server.", result.ResultCode);

      // AuthCodeNotAvailable counts as CommunicationError; every other failure code becomes
      // Failure. Either way _registration stays null.
      AuthenticationStatus status = result.ResultCode == RegisterResultCode.AuthCodeNotAvailable ? AuthenticationStatus.CommunicationError : AuthenticationStatus.Failure;
      SetStatus(status);
    }
    else
    {
      await SaveRegistrationAsync(result.AuthCode, systemId);
    }
  }

  private async Task SaveAuthorizationAsync(int registration, TokenInfo tokenInfo, CancellationToken cancellationToken)
  {
    // RandomNumberGenerator.GetInt32 excludes its upper bound, so the Id falls in 1 to
    // int.MaxValue - 1 and is never zero or negative.
    Dorroza.Persistence.System.Authorization newAuthorization = new()
    {
      Id = RandomNumberGenerator.GetInt32(1, int.MaxValue),
      AccessToken = tokenInfo.Token,
      Expiration = tokenInfo.Expiry,
      Registration = registration
    };
    // Computed after every other field is assigned. LoadAndValidateExistingAuthorizationAsync
    // recomputes it later and compares.
    newAuthorization.Verification = newAuthorization.GenerateVerificationHash();

    await _repository.AddAuthorizationAsync(newAuthorization, cancellationToken);

    DateTimeOffset lastAuthenticated = DateTimeOffset.UtcNow;
    // On startup a stored authorization is read only if this timestamp exists, so both writes are
    // needed for the token to survive a restart.
    await _repository.SetLastAuthenticatedAsync(lastAuthenticated);

    // Memory is updated only after both writes succeed. A failed write leaves _authorization null,
    // and AuthorizeAsync's catch sets Failure.
    _authorization = newAuthorization;
    _lastAuthenticated = lastAuthenticated;
  }

  private async Task SaveRegistrationAsync(string authCode, string systemId)
  {
    Dorroza.Persistence.System.Registration newRegistration = new()
    {
      AuthCode = authCode,
      Device = _deviceHostConfigProperties.Number,
      Id = RandomNumberGenerator.GetInt32(1, int.MaxValue),
      Site = _deviceHostConfigProperties.Site,
      SystemId = systemId
    };
    // Computed after all fields are set. LoadAndValidateRegistrationAsync compares it against a
    // recomputed hash.
    newRegistration.Verification = newRegistration.GenerateVerificationHash();

    await _repository.AddRegistrationAsync(newRegistration);

    _registration = newRegistration;
  }

  private void SetStatus(AuthenticationStatus status)
  {
    // Raises the event only on an actual change, so repeated SetStatus calls with the same value
    // stay silent. Handlers run synchronously on the calling thread.
    if (_status != status)
    {
      _status = status;
      _logger.LogTrace("Reporting status change.");
      StatusChanged?.Invoke(_status);
      _logger.LogTrace("Done reporting status change.");
    }
  }
}
