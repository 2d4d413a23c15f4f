using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence;

/// <summary>
/// Stores the DeviceSettings records.
/// </summary>
internal interface IDeviceRepository : ISettingRepository<DeviceSettings>;
