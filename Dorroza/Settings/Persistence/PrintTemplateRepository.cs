/*
 * Binds the shared settings repository to PrintTemplate settings, stored as
 * PrintTemplateSettingInfo rows, tracked under the name "PrintTemplate", at version 1.
 */
using Dorroza.Settings.Persistence.Conversion;
using Dorroza.Settings.Persistence.Model;
using Dorroza.Settings.Site;
namespace Dorroza.Settings.Persistence;

internal class PrintTemplateRepository(IDbContextFactory contextFactory, ISettingConverter converter)
    : SettingRepository<PrintTemplate, PrintTemplateSettingInfo, SettingsDbContext>("PrintTemplate", contextFactory, converter, i => i.Set<PrintTemplateSettingInfo>(), currentVersion: 1), IPrintTemplateRepository;
