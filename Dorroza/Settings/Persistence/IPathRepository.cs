using Dorroza.Settings.Site;
using Path = Dorroza.Settings.Site.Path;

namespace Dorroza.Settings.Persistence;

/// <summary>
/// Stores the Path records.
/// </summary>
internal interface IPathRepository : ISettingRepository<Path>;
