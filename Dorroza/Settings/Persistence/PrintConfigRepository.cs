/*
 * Binds the shared settings repository to PrintConfig settings, stored as PrintConfigSettingInfo
 * rows, tracked under the name "PrintConfig", at version 1.
 */
using Dorroza.Settings.Persistence.Conversion;
using Dorroza.Settings.Persistence.Model;
using Dorroza.Settings.Site;
namespace Dorroza.Settings.Persistence;

internal class PrintConfigRepository(IDbContextFactory contextFactory, ISettingConverter converter)
    : SettingRepository<PrintConfig, PrintConfigSettingInfo, SettingsDbContext>("PrintConfig", contextFactory, converter, i => i.Set<PrintConfigSettingInfo>(), currentVersion: 1), IPrintConfigRepository;
