/*
 * Binds the shared settings repository to PrinterProfile settings, stored as
 * PrinterProfileSettingInfo rows, tracked under the name "PrinterProfile", at schema version 1.
 */
using Dorroza.Settings.Persistence.Conversion;
using Dorroza.Settings.Persistence.Model;
using Dorroza.Settings.Site;
namespace Dorroza.Settings.Persistence;

internal class PrinterProfileRepository(IDbContextFactory contextFactory, ISettingConverter converter)
    : SettingRepository<PrinterProfile, PrinterProfileSettingInfo, SettingsDbContext>("PrinterProfile", contextFactory, converter, i => i.Set<PrinterProfileSettingInfo>(), currentVersion: 1), IPrinterProfileRepository;
