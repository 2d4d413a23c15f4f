using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence;

/// <summary>
/// Stores the Workflow records.
/// </summary>
internal interface IWorkflowRepository : ISettingRepository<Workflow>;
