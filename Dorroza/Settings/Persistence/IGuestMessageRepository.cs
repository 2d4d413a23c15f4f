using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence;

/// <summary>
/// Stores the GuestMessage records.
/// </summary>
internal interface IGuestMessageRepository : ISettingRepository<GuestMessage>;
