/*
 * Binds the shared settings repository to Priority settings, stored as PrioritySettingInfo rows,
 * tracked under the name "Priority", at version 1.
 */
using Dorroza.Settings.Persistence.Conversion;
using Dorroza.Settings.Persistence.Model;
using Dorroza.Settings.Site;
namespace Dorroza.Settings.Persistence;

internal class PriorityRepository(IDbContextFactory contextFactory, ISettingConverter converter)
    : SettingRepository<Priority, PrioritySettingInfo, SettingsDbContext>("Priority", contextFactory, converter, i => i.Set<PrioritySettingInfo>(), currentVersion: 1), IPriorityRepository;
