using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence;

/// <summary>
/// Stores the StationSummary records.
/// </summary>
internal interface IStationSummaryRepository : ISettingRepository<StationSummary>;
