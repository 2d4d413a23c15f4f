using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence;

/// <summary>
/// Stores the Priority records.
/// </summary>
internal interface IPriorityRepository : ISettingRepository<Priority>;
