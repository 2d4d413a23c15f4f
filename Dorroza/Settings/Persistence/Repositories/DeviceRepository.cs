/*
 * Binds SettingRepository to DeviceSettings: rows come from the DeviceSettingInfo set of
 * SettingsDbContext through the lambda, and the base receives the type name "Device", the
 * converter and current version 6.
 */
using Dorroza.Settings.Persistence.Conversion;
using Dorroza.Settings.Persistence.Model;
using Dorroza.Settings.Site;
using Microsoft.EntityFrameworkCore;

namespace Dorroza.Settings.Persistence.Repositories
{
    internal class DeviceRepository
        : SettingRepository<DeviceSettings, DeviceSettingInfo, SettingsDbContext>
        , IDeviceRepository
    {
        public DeviceRepository(
            IDbContextFactory contextFactory,
            ISettingConverter converter)
            : base(
                "Device",
                contextFactory,
                converter,
                i => i.Set<DeviceSettingInfo>(),
                currentVersion: 6)
        {
        }
    }
}
