using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence;

/// <summary>
/// Stores the Destination records.
/// </summary>
internal interface IDestinationRepository : ISettingRepository<Destination>;
