/*
 * Stores Workflow settings as WorkflowSettingInfo rows in SettingsDbContext, with all its
 * behaviour inherited from SettingRepository.
 */
using Dorroza.Data.Conversion.Attributes;
using Dorroza.Persistence;
using Dorroza.Settings.Persistence.Conversion;
using Dorroza.Settings.Persistence.Model;
using Dorroza.Settings.Site;
using Microsoft.EntityFrameworkCore;

namespace Dorroza.Settings.Persistence;

/// <summary>
/// The lambda picks the Workflow table, and currentVersion 2 is passed to the base class with the
/// converter.
/// </summary>
[Prefer<IWorkflowRepository>]

class WorkflowRepository(IDbContextFactory contextFactory, ISettingConverter converter)
    : SettingRepository<Workflow, WorkflowSettingInfo, SettingsDbContext>("Workflow", contextFactory, converter,
        (i) => i.Set<WorkflowSettingInfo>(), currentVersion: 2), IWorkflowRepository;
