/*
 * Stores system-level records (applications, authorization, registration, devices, device
 * registrations and site info) through Entity Framework Core, plus a string key/value property
 * table. That table holds timestamps and a system identifier. Most methods create a short-lived
 * context from the factory, do one add, update, query or bulk delete, and dispose it, so no
 * tracked entities outlive a call. Application webhook secrets are encrypted with the injected
 * encryptor before saving and decrypted after loading, so callers see plain values. Timestamps are
 * saved as round-trip strings and parsed back by the private helpers. The system identifier is
 * created and saved the first time it is read.
 */
using Dorroza.Persistence.System;
using Dorroza.Persistence.System.Encryption;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using System.Net;
using System.Security.Cryptography;

namespace Dorroza.Persistence.System;

using SiteInfo = Dorroza.Site.SiteInfo;

internal class SystemRepository : Repository<SystemDbContext>, ISystemRepository
{
    /// <summary>
    /// These strings are the Key values of rows in the Properties table; renaming one leaves rows
    /// saved under the old key unreachable by these methods.
    /// </summary>
    private const string DeviceRegistrationsLastUpdatedKey = "DeviceRegistrationsLastUpdated";
    private const string DevicesLastUpdatedKey = "DevicesLastUpdated";
    private const string LastAuthenticatedKey = "LastAuthenticated";
    private const string StartupTimeKey = "StartupTime";
    private const string SystemIdKey = "SystemId";
    private const string UsersLastUpdatedKey = "UsersLastUpdated";

    private readonly IDbContextFactory<SystemDbContext> _contextFactory;
    private readonly IEncryptor _encryptor;
    private readonly ILogger _logger;

    /// <summary>
    /// The same context factory goes to the base repository and is also kept here for this class's
    /// own calls.
    /// </summary>
    public SystemRepository(IDbContextFactory<SystemDbContext> contextFactory, IEncryptor encryptor, ILogger<SystemRepository> logger, IServiceProvider serviceProvider)
        : base(contextFactory, serviceProvider)
    {
        _contextFactory = contextFactory;
        _encryptor = encryptor;
        _logger = logger;
    }

    public async Task AddApplicationAsync(Dorroza.Persistence.System.Application application, CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);
        // Keeps the plain secret so the caller's object can be given it back after the save,
        // because the encrypted value is written onto that same object.
        var webhookSecret = application.WebhookSecret;

        if (webhookSecret is not null)
        {
            application.WebhookSecret = _encryptor.Encrypt(webhookSecret);
        }

        // The finally block restores the plain secret even if saving throws, so the caller's
        // object never keeps the ciphertext.
        try
        {
            context.Applications.Add(application);
            await context.SaveChangesAsync(cancellationToken);
        }
        finally
        {
            application.WebhookSecret = webhookSecret;
        }
    }

    public async Task AddAuthorizationAsync(Authorization authorization, CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

        context.Authorization.Add(authorization);
        await context.SaveChangesAsync(cancellationToken);
    }

    public async Task AddDeviceAsync(Device device, CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

        context.Devices.Add(device);
        await context.SaveChangesAsync(cancellationToken);
    }

    public async Task AddDeviceRegistrationAsync(DeviceRegistration deviceRegistration, CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

        context.DeviceRegistrations.Add(deviceRegistration);
        await context.SaveChangesAsync(cancellationToken);
    }

    public async Task AddRegistrationAsync(Registration registration)
    {
        using var context = await _contextFactory.CreateDbContextAsync();
        
        context.Registration.Add(registration);
        await context.SaveChangesAsync();
    }

    public async Task DeleteStartupTimeAsync()
    {
        await DeleteKeyValuePairAsync(StartupTimeKey);
    }

    public async Task DeleteApplicationAsync(Guid application, CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

        // ExecuteDeleteAsync runs a set-based delete in the database without loading entities; if
        // no row matches, nothing is deleted and no exception is raised.
        await context.Applications.Where(i => i.Id == application).ExecuteDeleteAsync(cancellationToken);
    }

    public async Task DeleteAuthorizationAsync(CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

        // No filter is applied, so every Authorization row is deleted.
        await context.Authorization.ExecuteDeleteAsync(cancellationToken);
    }

    public async Task DeleteDeviceAsync(int number, CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

        await context.Devices.Where(i => i.Number == number).ExecuteDeleteAsync(cancellationToken);
    }

    public async Task DeleteDeviceRegistrationAsync(int device, CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

        await context.DeviceRegistrations.Where(i => i.Device == device).ExecuteDeleteAsync(cancellationToken);
    }

    public async Task DeleteRegistrationAsync(CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

        await context.Registration.ExecuteDeleteAsync(cancellationToken);
    }

    public async Task<Application[]> GetApplicationsAsync(CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

        // The rows are loaded without tracking, so replacing WebhookSecret with its decrypted form
        // changes only the returned objects.
        var result = await context.Applications.AsNoTracking().ToArrayAsync(cancellationToken);

        foreach (var item in result)
        {
            // A secret that fails to decrypt is logged and left as the stored ciphertext, and the
            // remaining applications are still returned.
            try
            {
                if (item.WebhookSecret is not null)
                {
                    item.WebhookSecret = _encryptor.Decrypt(item.WebhookSecret);
                }
            }
            catch (CryptographicException ex)
            {
                _logger.LogError(ex, $"Could not decrypt webhook secret.");
            }
        }

        return result;
    }

    public async Task<Authorization?> GetAuthorizationAsync(CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

        // SingleOrDefaultAsync returns null when the table is empty and throws when it holds more
        // than one row, so at most one Authorization row is expected.
        return await context.Authorization.SingleOrDefaultAsync(cancellationToken);
    }

    public async Task<List<DeviceRegistration>> GetDeviceRegistrationsAsync(DateTimeOffset? updatedSince, CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

        // Every row is loaded and then filtered in memory.
        var result = await context.DeviceRegistrations.AsNoTracking().ToListAsync(cancellationToken);

        // The comparison is strictly greater, so with a cutoff of 10:00 a row updated at 10:00 is
        // left out and one at 10:01 is kept; a null cutoff returns all rows.
        return updatedSince.HasValue ? result.Where(i => i.Updated > updatedSince).ToList() : result;
    }

    public async Task<DateTimeOffset?> GetDeviceRegistrationsLastUpdatedAsync(CancellationToken cancellationToken)
    {
        return await GetDateTimeOffsetValueAsync(DeviceRegistrationsLastUpdatedKey, cancellationToken);
    }

    public async Task<List<Device>> GetDevicesAsync(DateTimeOffset? updatedSince, CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

        var result = await context.Devices.AsNoTracking().ToListAsync(cancellationToken);

        // Same in-memory filter as for device registrations: only rows with Updated after the
        // cutoff are kept, and all rows are kept when no cutoff is given.
        return updatedSince.HasValue ? result.Where(i => i.Updated > updatedSince).ToList() : result;
    }

    public async Task<DateTimeOffset?> GetDevicesLastUpdatedAsync(CancellationToken cancellationToken)
    {
        return await GetDateTimeOffsetValueAsync(DevicesLastUpdatedKey, cancellationToken);
    }

    public async Task<DateTimeOffset?> GetLastAuthenticatedAsync(CancellationToken cancellationToken)
    {
        return await GetDateTimeOffsetValueAsync(LastAuthenticatedKey, cancellationToken);
    }

    public async Task<Registration?> GetRegistrationAsync(CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

        // Returns null on an empty table and throws if more than one Registration row exists.
        return await context.Registration.SingleOrDefaultAsync(cancellationToken);
    }

    public async Task<DateTimeOffset?> GetStartupTimeAsync(CancellationToken cancellationToken)
    {
        return await GetDateTimeOffsetValueAsync(StartupTimeKey, cancellationToken);
    }

    public async Task<SiteInfo?> GetSiteInfoAsync(CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

        // SiteInfo is read as a single row; more than one row makes this throw.
        return await context.SiteInfo.AsNoTracking().SingleOrDefaultAsync(cancellationToken);
    }

    public async Task<string> GetSystemIdAsync(CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

        // The first call finds no row, creates an identifier and saves it; later calls return the
        // saved value unchanged.
        var keyValuePair = await GetKeyValuePairAsync(SystemIdKey, cancellationToken);

        if (keyValuePair is null)
        {
            // The "N" format gives 32 hex digits with no hyphens or braces.
            var systemId = Guid.NewGuid().ToString(@"N");

            await SetKeyValuePairAsync(SystemIdKey, systemId);

            return systemId;
        }
        else
        {
            return keyValuePair.Value;
        }
    }

    public async Task<DateTimeOffset?> GetUsersLastUpdatedAsync(CancellationToken cancellationToken)
    {
        return await GetDateTimeOffsetValueAsync(UsersLastUpdatedKey, cancellationToken);
    }

    public async Task SaveSiteInfoAsync(SiteInfo siteInfo, CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

        // Reads the current row without tracking so it can be compared before anything is marked
        // for saving.
        var tracker = await context.SiteInfo.AsNoTracking().SingleOrDefaultAsync(cancellationToken);

        if (tracker is null)
        {
            // A new SiteInfo is built from the incoming fields rather than adding the caller's
            // object to the context.
            tracker = new SiteInfo
            {
                AutomationEnabled = siteInfo.AutomationEnabled,
                BrandId = siteInfo.BrandId,
                BrandName = siteInfo.BrandName,
                SiteGuestFacingName = siteInfo.SiteGuestFacingName,
                SiteName = siteInfo.SiteName,
                GuestExperience = siteInfo.GuestExperience,
                TimeZone = siteInfo.TimeZone
            };

            await context.SiteInfo.AddAsync(tracker, cancellationToken);
            await context.SaveChangesAsync(cancellationToken);
        }
        else
        {
            //Note: BrandId should not change

            if (tracker.AutomationEnabled != siteInfo.AutomationEnabled
                || tracker.BrandName != siteInfo.BrandName
                || tracker.SiteGuestFacingName != siteInfo.SiteGuestFacingName
                || tracker.SiteName != siteInfo.SiteName
                || tracker.GuestExperience != siteInfo.GuestExperience
                || tracker.TimeZone != siteInfo.TimeZone)
            {
                // Reached only when a field other than BrandId differs. Attach starts the row as
                // unchanged, and the property sets below are then detected, so SaveChanges writes
                // only changed columns. BrandId is neither compared nor copied, so the value from
                // the first insert stays.
                context.SiteInfo.Attach(tracker);

                tracker.AutomationEnabled = siteInfo.AutomationEnabled;
                tracker.BrandName = siteInfo.BrandName;
                tracker.SiteGuestFacingName = siteInfo.SiteGuestFacingName;
                tracker.SiteName = siteInfo.SiteName;
                tracker.GuestExperience = siteInfo.GuestExperience;
                tracker.TimeZone = siteInfo.TimeZone;

                await context.SaveChangesAsync(cancellationToken);
            }
        }
    }

    public async Task SetStartupTimeAsync(DateTimeOffset time)
    {
        await SetDateTimeOffsetValueAsync(StartupTimeKey, time);
    }

    public async Task SetDeviceRegistrationsLastUpdatedAsync(DateTimeOffset time)
    {
        await SetDateTimeOffsetValueAsync(DeviceRegistrationsLastUpdatedKey, time);
    }

    public async Task SetDevicesLastUpdatedAsync(DateTimeOffset time)
    {
        await SetDateTimeOffsetValueAsync(DevicesLastUpdatedKey, time);
    }

    public async Task SetLastAuthenticatedAsync(DateTimeOffset lastAuthenticated)
    {
        await SetDateTimeOffsetValueAsync(LastAuthenticatedKey, lastAuthenticated);
    }

    public async Task UpdateApplicationAsync(Dorroza.Persistence.System.Application application, CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);
        var webhookSecret = application.WebhookSecret;

        if (webhookSecret is not null)
        {
            application.WebhookSecret = _encryptor.Encrypt(webhookSecret);
        }

        try
        {
            context.Applications.Update(application);
            await context.SaveChangesAsync(cancellationToken);
        }
        finally
        {
            application.WebhookSecret = webhookSecret;
        }
    }

    public async Task UpdateDeviceAsync(Device device, CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

        context.Devices.Update(device);
        await context.SaveChangesAsync(cancellationToken);
    }

    public async Task UpdateDeviceConnectionFromAsync(int number, DateTimeOffset time, IPAddress? ipAddress)
    {
        using var context = await _contextFactory.CreateDbContextAsync();
        // FirstAsync throws if no device has this number. The entity is tracked, so setting its
        // fields and saving updates that row.
        var device = await context.Devices.FirstAsync(i => i.Number == number);

        device.LastConnectionFrom = time;
        // The saved IP address is overwritten even when null is passed, clearing any earlier
        // address.
        device.LastIPAddress = ipAddress;

        await context.SaveChangesAsync();
    }

    public async Task UpdateDeviceConnectionToAsync(int number, DateTimeOffset time, IPAddress? ipAddress)
    {
        using var context = await _contextFactory.CreateDbContextAsync();
        // Throws when the device number is unknown; otherwise updates the tracked row in place.
        var device = await context.Devices.FirstAsync(i => i.Number == number);

        device.LastConnectionTo = time;
        // Both connection methods write the same LastIPAddress column, so it holds whichever call
        // ran last.
        device.LastIPAddress = ipAddress;

        await context.SaveChangesAsync();
    }

    public async Task UpdateDeviceRegistrationAsync(DeviceRegistration deviceRegistration, CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

        // Update marks the entity as modified, so all of its mapped properties are written, not
        // only those that changed.
        context.DeviceRegistrations.Update(deviceRegistration);
        await context.SaveChangesAsync(cancellationToken);
    }

    private async Task DeleteKeyValuePairAsync(string key)
    {
        using var context = await _contextFactory.CreateDbContextAsync();

        // After the row is deleted, reading the same key returns null.
        await context.Properties.Where(i => i.Key == key).ExecuteDeleteAsync();
    }

    private async Task<DateTimeOffset?> GetDateTimeOffsetValueAsync(string key, CancellationToken cancellationToken)
    {
        var value = await GetKeyValuePairAsync(key, cancellationToken);

        // A missing key gives null. A stored string that DateTimeOffset.Parse cannot read throws
        // FormatException instead of returning null.
        return value is not null ? DateTimeOffset.Parse(value.Value) : null;
    }

    private async Task<KeyValuePair?> GetKeyValuePairAsync(string key, CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

        // The query is filtered by key; two rows with the same key make SingleOrDefaultAsync
        // throw.
        return await context.Properties.SingleOrDefaultAsync(i => i.Key == key, cancellationToken);
    }

    private async Task SetDateTimeOffsetValueAsync(string key, DateTimeOffset value)
    {
        // The "o" round-trip format keeps the offset and fractional seconds down to ticks, so
        // parsing it gives back the same value.
        await SetKeyValuePairAsync(key, value.ToString(@"o"));
    }

    private async Task SetKeyValuePairAsync(string key, string value)
    {
        using var context = await _contextFactory.CreateDbContextAsync();
        // Works as an upsert: the row is loaded with tracking, so it can be edited in place, or it
        // is inserted when absent.
        var keyValuePair = await context.Properties.SingleOrDefaultAsync(i => i.Key == key);

        if (keyValuePair is null)
        {
            keyValuePair = new KeyValuePair
            {
                Key = key,
                Value = value
            };

            context.Properties.Add(keyValuePair);
            await context.SaveChangesAsync();
        }
        else
        {
            // The change tracker compares against the loaded value, so if the new string equals
            // the saved one, SaveChanges finds nothing to write.
            keyValuePair.Value = value;

            await context.SaveChangesAsync();
        }
    }
}
