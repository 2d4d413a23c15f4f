/*
 * Stores Step settings as StepSettingInfo rows in SettingsDbContext, with all its behaviour coming
 * from the generic SettingRepository.
 */
using Dorroza.Data.Conversion.Attributes;
using Dorroza.Persistence;
using Dorroza.Settings.Persistence.Conversion;
using Dorroza.Settings.Persistence.Model;
using Dorroza.Settings.Site;
using Microsoft.EntityFrameworkCore;

namespace Dorroza.Settings.Persistence;

/// <summary>
/// The lambda picks the Step table, and currentVersion 2 is passed to the base class with the
/// converter.
/// </summary>
[Prefer<IStepRepository>]

class StepRepository(IDbContextFactory contextFactory, ISettingConverter converter)
    : SettingRepository<Step, StepSettingInfo, SettingsDbContext>("Step", contextFactory, converter,
        (i) => i.Set<StepSettingInfo>(), currentVersion: 2), IStepRepository;
