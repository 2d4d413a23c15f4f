using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence;

/// <summary>
/// Stores the IPEndpoint records.
/// </summary>
internal interface IIPEndpointRepository : ISettingRepository<IPEndpoint>;
