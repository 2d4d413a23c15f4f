using Dorroza.Authentication.Site;
using Dorroza.Validation;

namespace Dorroza.Devices;

/// <summary>
/// Implementation of <see cref="IDeviceValidator"/> which validates <see cref="int"/> values as
/// device identifiers.
/// </summary>
internal class DeviceValidator : IDeviceValidator
{
    private readonly IDeviceServiceInternal _deviceService;

    /// <inheritdoc/>
    public string Type => "Device";

    /// <summary>
    /// Initializes a <see cref="DeviceValidator"/> class.
    /// </summary>
    /// <param name="deviceService">The <see cref="IDeviceServiceInternal"/>.</param>
    public DeviceValidator(IDeviceServiceInternal deviceService)
    {
        _deviceService = deviceService;
    }

    /// <inheritdoc/>
    public bool Validate(int id, IValidationContext context)
    {
        // This only checks that the device exists. A device marked deleted still passes.
        return _deviceService.GetDevice(id) != null;
    }
}
