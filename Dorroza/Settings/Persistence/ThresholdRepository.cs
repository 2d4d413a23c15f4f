/*
 * Stores Threshold settings as ThresholdSettingInfo rows in SettingsDbContext, with all its
 * behaviour inherited from the generic SettingRepository.
 */
using Dorroza.Data.Conversion.Attributes;
using Dorroza.Persistence;
using Dorroza.Settings.Persistence.Conversion;
using Dorroza.Settings.Persistence.Model;
using Dorroza.Settings.Site;
using Microsoft.EntityFrameworkCore;

namespace Dorroza.Settings.Persistence;

/// <summary>
/// The Set lambda selects the Threshold table, and currentVersion 1 goes to the base class with the
/// converter.
/// </summary>
[Prefer<IThresholdRepository>]

class ThresholdRepository(IDbContextFactory contextFactory, ISettingConverter converter)
    : SettingRepository<Threshold, ThresholdSettingInfo, SettingsDbContext>("Threshold", contextFactory, converter,
        (i) => i.Set<ThresholdSettingInfo>(), currentVersion: 1), IThresholdRepository;
