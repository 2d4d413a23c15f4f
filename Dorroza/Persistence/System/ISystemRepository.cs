using System.Net;

namespace Dorroza.Persistence.System;

using SiteInfo = Dorroza.Site.SiteInfo;

/// <summary>
/// The device's own records: registration and authorization with the site, the site's devices and
/// their registrations, integration applications, site information and a few stored times.
/// </summary>
public interface ISystemRepository : IRepository
{
    Task AddApplicationAsync(Application application, CancellationToken cancellationToken);
    Task AddAuthorizationAsync(Authorization authorization, CancellationToken cancellationToken);
    Task AddDeviceAsync(Device device, CancellationToken cancellationToken);
    Task AddDeviceRegistrationAsync(DeviceRegistration deviceRegistration, CancellationToken cancellationToken);
    Task AddRegistrationAsync(Registration registration);
    Task DeleteApplicationAsync(Guid application, CancellationToken cancellationToken);
    Task DeleteAuthorizationAsync(CancellationToken cancellationToken);
    Task DeleteDeviceAsync(int number, CancellationToken cancellationToken);
    Task DeleteDeviceRegistrationAsync(int device, CancellationToken cancellationToken);
    Task DeleteRegistrationAsync(CancellationToken cancellationToken);
    Task DeleteStartupTimeAsync();
    Task<Application[]> GetApplicationsAsync(CancellationToken cancellationToken);
    Task<Authorization?> GetAuthorizationAsync(CancellationToken cancellationToken);
    Task<List<DeviceRegistration>> GetDeviceRegistrationsAsync(DateTimeOffset? updatedSince, CancellationToken cancellationToken);
    Task<DateTimeOffset?> GetDeviceRegistrationsLastUpdatedAsync(CancellationToken cancellationToken);
    Task<List<Device>> GetDevicesAsync(DateTimeOffset? updatedSince, CancellationToken cancellationToken);
    Task<DateTimeOffset?> GetDevicesLastUpdatedAsync(CancellationToken cancellationToken);
    Task<DateTimeOffset?> GetLastAuthenticatedAsync(CancellationToken cancellationToken);
    Task<Registration?> GetRegistrationAsync(CancellationToken cancellationToken);
    Task<SiteInfo?> GetSiteInfoAsync(CancellationToken cancellationToken);
    Task<DateTimeOffset?> GetStartupTimeAsync(CancellationToken cancellationToken);
    Task<string> GetSystemIdAsync(CancellationToken cancellationToken);
    Task<DateTimeOffset?> GetUsersLastUpdatedAsync(CancellationToken cancellationToken);
    Task SaveSiteInfoAsync(SiteInfo siteInfo, CancellationToken cancellationToken);
    Task SetDeviceRegistrationsLastUpdatedAsync(DateTimeOffset time);
    Task SetDevicesLastUpdatedAsync(DateTimeOffset time);
    Task SetLastAuthenticatedAsync(DateTimeOffset lastAuthenticated);
    Task SetStartupTimeAsync(DateTimeOffset time);
    Task UpdateApplicationAsync(Application application, CancellationToken cancellationToken);
    Task UpdateDeviceAsync(Device device, CancellationToken cancellationToken);
    Task UpdateDeviceConnectionFromAsync(int number, DateTimeOffset time, IPAddress? ipAddress);
    Task UpdateDeviceConnectionToAsync(int number, DateTimeOffset time, IPAddress? ipAddress);
    Task UpdateDeviceRegistrationAsync(DeviceRegistration deviceRegistration, CancellationToken cancellationToken);
}
