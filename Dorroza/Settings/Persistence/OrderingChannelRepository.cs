/*
 * Binds the shared settings repository to OrderingChannel settings, stored as
 * OrderingChannelSettingInfo rows, tracked under the name "OrderingChannel", at schema version 1.
 */
using Dorroza.Settings.Persistence.Conversion;
using Dorroza.Settings.Persistence.Model;
using Dorroza.Settings.Site;
namespace Dorroza.Settings.Persistence;

internal class OrderingChannelRepository(IDbContextFactory contextFactory, ISettingConverter converter)
    : SettingRepository<OrderingChannel, OrderingChannelSettingInfo, SettingsDbContext>("OrderingChannel", contextFactory, converter, i => i.Set<OrderingChannelSettingInfo>(), currentVersion: 1), IOrderingChannelRepository;
