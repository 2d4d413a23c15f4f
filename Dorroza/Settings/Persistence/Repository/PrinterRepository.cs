/*
 * Stores Printer settings as PrinterSettingInfo rows in SettingsDbContext, with all its behaviour
 * inherited from the generic SettingRepository.
 */
using Dorroza.Data.Conversion.Attributes;
using Dorroza.Persistence;
using Dorroza.Settings.Persistence.Conversion;
using Dorroza.Settings.Persistence.Model;
using Dorroza.Settings.Persistence.Repository;
using Dorroza.Settings.Site;
using Microsoft.EntityFrameworkCore;

namespace Dorroza.Settings.Persistence.Repository;

/// <summary>
/// The lambda reaches this type's table through IDbContext.Set, and currentVersion 2 goes to the
/// base class together with the converter.
/// </summary>
[Prefer<IPrinterRepository>]

class PrinterRepository(IDbContextFactory contextFactory, ISettingConverter converter)
    : SettingRepository<Printer, PrinterSettingInfo, SettingsDbContext>("Printer", contextFactory, converter,
        (i) => i.Set<PrinterSettingInfo>(), currentVersion: 2), IPrinterRepository;
