using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence;

/// <summary>
/// Stores the Station records.
/// </summary>
internal interface IStationRepository : ISettingRepository<Station>;
