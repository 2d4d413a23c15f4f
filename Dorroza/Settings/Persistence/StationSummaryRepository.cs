/*
 * Stores StationSummary settings as StationSummarySettingInfo rows in SettingsDbContext, with all
 * its behaviour inherited from the generic SettingRepository.
 */
using Dorroza.Data.Conversion.Attributes;
using Dorroza.Persistence;
using Dorroza.Settings.Persistence.Conversion;
using Dorroza.Settings.Persistence.Model;
using Dorroza.Settings.Site;
using Microsoft.EntityFrameworkCore;

namespace Dorroza.Settings.Persistence;

/// <summary>
/// The Set lambda selects this type's table, and currentVersion 1 is passed to the base class with
/// the converter.
/// </summary>
[Prefer<IStationSummaryRepository>]

class StationSummaryRepository(IDbContextFactory contextFactory, ISettingConverter converter)
    : SettingRepository<StationSummary, StationSummarySettingInfo, SettingsDbContext>("StationSummary", contextFactory, converter,
        (i) => i.Set<StationSummarySettingInfo>(), currentVersion: 1), IStationSummaryRepository;
