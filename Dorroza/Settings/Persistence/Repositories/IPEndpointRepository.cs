/*
 * Binds SettingRepository to IPEndpoint settings: rows come from the IPEndpointSettingInfo set of
 * SettingsDbContext through the lambda, and the base receives the type name "IPEndpoint", the
 * converter and current version 1.
 */
using Dorroza.Settings.Persistence.Conversion;
using Dorroza.Settings.Persistence.Model;
using Dorroza.Settings.Site;
using Microsoft.EntityFrameworkCore;

namespace Dorroza.Settings.Persistence.Repositories
{
    internal class IPEndpointRepository
        : SettingRepository<IPEndpoint, IPEndpointSettingInfo, SettingsDbContext>
        , IIPEndpointRepository
    {
        public IPEndpointRepository(
            IDbContextFactory contextFactory,
            ISettingConverter converter)
            : base(
                "IPEndpoint",
                contextFactory,
                converter,
                i => i.Set<IPEndpointSettingInfo>(),
                currentVersion: 1)
        {
        }
    }
}
