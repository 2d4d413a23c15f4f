using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence;

/// <summary>
/// Stores the Item records.
/// </summary>
internal interface IItemRepository : ISettingRepository<Item>;
