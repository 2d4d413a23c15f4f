using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence;

/// <summary>
/// Stores the OrderingChannel records.
/// </summary>
internal interface IOrderingChannelRepository : ISettingRepository<OrderingChannel>;
