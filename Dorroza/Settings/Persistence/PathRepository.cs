/*
 * Binds the shared settings repository to the site Path setting (the alias picks that type),
 * stored as PathSettingInfo rows, tracked as "Path", version 1.
 */
using Dorroza.Settings.Persistence.Conversion;
using Dorroza.Settings.Persistence.Model;
using Dorroza.Settings.Site;
using Path = Dorroza.Settings.Site.Path;
namespace Dorroza.Settings.Persistence;

internal class PathRepository(IDbContextFactory contextFactory, ISettingConverter converter)
    : SettingRepository<Path, PathSettingInfo, SettingsDbContext>("Path", contextFactory, converter, i => i.Set<PathSettingInfo>(), currentVersion: 1), IPathRepository;
