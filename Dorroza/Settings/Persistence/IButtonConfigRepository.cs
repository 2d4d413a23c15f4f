using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence;

/// <summary>
/// Stores the ButtonConfig records.
/// </summary>
internal interface IButtonConfigRepository : ISettingRepository<ButtonConfig>;
