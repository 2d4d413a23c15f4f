using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence;

/// <summary>
/// Stores the PrintTemplate records.
/// </summary>
internal interface IPrintTemplateRepository : ISettingRepository<PrintTemplate>;
