using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence;

/// <summary>
/// Stores the DayPart records.
/// </summary>
internal interface IDayPartRepository : ISettingRepository<DayPart>;
