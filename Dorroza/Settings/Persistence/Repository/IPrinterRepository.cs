using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence.Repository;

/// <summary>
/// Stores the Printer records.
/// </summary>
internal interface IPrinterRepository : ISettingRepository<Printer>;
