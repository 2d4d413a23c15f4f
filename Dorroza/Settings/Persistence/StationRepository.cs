/*
 * Binds the shared settings repository to Station settings, stored as StationSettingInfo rows,
 * tracked as "Station", at version 6.
 */
using Dorroza.Settings.Persistence.Conversion;
using Dorroza.Settings.Persistence.Model;
using Dorroza.Settings.Site;
namespace Dorroza.Settings.Persistence;

internal class StationRepository(IDbContextFactory contextFactory, ISettingConverter converter)
    : SettingRepository<Station, StationSettingInfo, SettingsDbContext>("Station", contextFactory, converter, i => i.Set<StationSettingInfo>(), currentVersion: 6), IStationRepository;
