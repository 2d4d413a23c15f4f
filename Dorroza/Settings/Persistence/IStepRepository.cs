using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence;

/// <summary>
/// Stores the Step records.
/// </summary>
internal interface IStepRepository : ISettingRepository<Step>;
