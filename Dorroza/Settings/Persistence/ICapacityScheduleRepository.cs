using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence;

/// <summary>
/// Stores the CapacitySchedule records.
/// </summary>
internal interface ICapacityScheduleRepository : ISettingRepository<CapacitySchedule>;
