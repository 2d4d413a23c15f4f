using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence;

/// <summary>
/// Stores the PrinterProfile records.
/// </summary>
internal interface IPrinterProfileRepository : ISettingRepository<PrinterProfile>;
