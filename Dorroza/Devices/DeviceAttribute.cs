using Dorroza.DataAnnotations;

namespace Dorroza.Devices;

/// <summary>
/// Custom validation attribute for validating device IDs.
/// </summary>
public class DeviceAttribute : ValidateIntIdAttribute<IDeviceValidationProvider>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DeviceAttribute"/> class.
    /// </summary>
    public DeviceAttribute()
    {
    }
}
