/*
 * Stores system settings as SystemSettingInfo rows in SettingsDbContext under the name "System",
 * with all its behaviour inherited from SettingRepository.
 */
using Dorroza.Data.Conversion.Attributes;
using Dorroza.Persistence;
using Dorroza.Settings.Persistence.Conversion;
using Dorroza.Settings.Persistence.Model;
using Dorroza.Settings.Site;
using Microsoft.EntityFrameworkCore;

namespace Dorroza.Settings.Persistence;

/// <summary>
/// The lambda picks the System table, and currentVersion 6 is passed to the base class with the
/// converter.
/// </summary>
[Prefer<ISystemSettingsRepository>]

class SystemSettingsRepository(IDbContextFactory contextFactory, ISettingConverter converter)
    : SettingRepository<SystemSettings, SystemSettingInfo, SettingsDbContext>("System", contextFactory, converter,
        (i) => i.Set<SystemSettingInfo>(), currentVersion: 6), ISystemSettingsRepository;
