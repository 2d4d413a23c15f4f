/*
 * Binds the shared settings repository to Reason settings, stored as ReasonSettingInfo rows,
 * tracked under the name "Reason", at version 1.
 */
using Dorroza.Settings.Persistence.Conversion;
using Dorroza.Settings.Persistence.Model;
using Dorroza.Settings.Site;
namespace Dorroza.Settings.Persistence;

internal class ReasonRepository(IDbContextFactory contextFactory, ISettingConverter converter)
    : SettingRepository<Reason, ReasonSettingInfo, SettingsDbContext>("Reason", contextFactory, converter, i => i.Set<ReasonSettingInfo>(), currentVersion: 1), IReasonRepository;
