using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence;

/// <summary>
/// Stores the Capacity records.
/// </summary>
internal interface ICapacityRepository : ISettingRepository<Capacity>;
