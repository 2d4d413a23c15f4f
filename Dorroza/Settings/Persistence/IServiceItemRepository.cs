using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence;

/// <summary>
/// Stores the ServiceItem records.
/// </summary>
internal interface IServiceItemRepository : ISettingRepository<ServiceItem>;
