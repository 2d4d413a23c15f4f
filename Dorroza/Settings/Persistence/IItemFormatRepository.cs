using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence;

/// <summary>
/// Stores the ItemFormat records.
/// </summary>
internal interface IItemFormatRepository : ISettingRepository<ItemFormat>;
