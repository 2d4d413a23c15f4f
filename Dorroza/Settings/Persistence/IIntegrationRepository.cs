using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence;

/// <summary>
/// Stores the Integration records.
/// </summary>
internal interface IIntegrationRepository : ISettingRepository<Integration>;
