using System.Collections.Concurrent;
using Dorroza.Authentication.Site;
using Dorroza.Communication.Peer;
using Dorroza.Data;
using Dorroza.Persistence.System;
using Dorroza.Registration.Site;

namespace Dorroza.Devices;

/// <summary>
/// Provides internal services for device management.
/// </summary>
internal interface IDeviceServiceInternal : IDeviceService, IPurgeTarget
{
    #region Properties

    /// <summary>Gets the number of device registration records.</summary>
    int RegistrationCount { get; }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Retrieves the set of devices.
    /// </summary>
    /// <param name="updatedSince">The time from which devices have been updated.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> for cancelling the asynchronous operation.</param>
    /// <returns>An awaitable <see cref="Task"/> yielding the set of <see cref="Device"/>.</returns>
    Task<RecordsWithTime<Authentication.Site.Device>> GetDevicesAsync(DateTimeOffset? updatedSince, CancellationToken cancellationToken);

    /// <summary>
    /// Retrieves the set of registrations.
    /// </summary>
    /// <param name="updatedSince">The time from which registrations have been updated.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> for cancelling the asynchronous operation.</param>
    /// <returns>An awaitable <see cref="Task"/> yielding the set of <see cref="Registration"/>.</returns>
    Task<RecordsWithTime<Registration.Site.Registration>> GetRegistrationsAsync(DateTimeOffset? updatedSince, CancellationToken cancellationToken);

    #endregion Methods
}
