using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence;

/// <summary>
/// Stores the Reason records.
/// </summary>
internal interface IReasonRepository : ISettingRepository<Reason>;
