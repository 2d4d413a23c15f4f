using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence;

/// <summary>
/// Stores the SystemSettings records.
/// </summary>
internal interface ISystemSettingsRepository : ISettingRepository<SystemSettings>;
