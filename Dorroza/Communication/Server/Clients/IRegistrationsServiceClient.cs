using Dorroza.Communication.Server.Connection;
using Dorroza.Registration.Site;
using System;

namespace Dorroza.Communication.Server.Clients;

/// <summary>
/// A client interface for device registrations.
/// </summary>
public interface IRegistrationsServiceClient
{
    /// <summary>
    /// Reads device registrations system updated on the site.
    /// </summary>
    /// <param name="updatedSince">A date or null if all registrations are required.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken" />.</param>
    /// <returns>A list of registrations.</returns>
    Task<List<Dorroza.Registration.Site.Registration>?> GetRegistrationsAsync(DateTimeOffset? updatedSince, CancellationToken cancellationToken);
}
