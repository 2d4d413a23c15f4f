using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence;

/// <summary>
/// Stores the Threshold records.
/// </summary>
internal interface IThresholdRepository : ISettingRepository<Threshold>;
