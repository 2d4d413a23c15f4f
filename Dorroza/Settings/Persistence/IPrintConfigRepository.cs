using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence;

/// <summary>
/// Stores the PrintConfig records.
/// </summary>
internal interface IPrintConfigRepository : ISettingRepository<PrintConfig>;
