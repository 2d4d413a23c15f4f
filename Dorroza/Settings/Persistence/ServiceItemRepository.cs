/*
 * Binds the shared settings repository to ServiceItem settings, stored as ServiceItemSettingInfo
 * rows, tracked under the name "ServiceItem", at version 1.
 */
using Dorroza.Settings.Persistence.Conversion;
using Dorroza.Settings.Persistence.Model;
using Dorroza.Settings.Site;
namespace Dorroza.Settings.Persistence;

internal class ServiceItemRepository(IDbContextFactory contextFactory, ISettingConverter converter)
    : SettingRepository<ServiceItem, ServiceItemSettingInfo, SettingsDbContext>("ServiceItem", contextFactory, converter, i => i.Set<ServiceItemSettingInfo>(), currentVersion: 1), IServiceItemRepository;
