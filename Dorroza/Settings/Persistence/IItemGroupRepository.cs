using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence;

/// <summary>
/// Stores the ItemGroup records.
/// </summary>
internal interface IItemGroupRepository : ISettingRepository<ItemGroup>;
