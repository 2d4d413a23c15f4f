using Dorroza.Authentication.Site;
using Dorroza.Validation;

namespace Dorroza.Devices;

/// <summary>
/// Implementation of <see cref="IDeviceValidationProvider"/> which gets validators with device dependency.
/// </summary>
internal class DeviceValidationProvider : IDeviceValidationProvider
{
    private readonly IDeviceValidator _validator;

    /// <summary>
    /// Initializes a <see cref="DeviceValidationProvider"/> class.
    /// </summary>
    /// <param name="validator">The <see cref="IDeviceValidator"/>.</param>
    public DeviceValidationProvider(IDeviceValidator validator)
    {
        _validator = validator;
    }

    /// <inheritdoc/>
    public IIdValidator<int>? GetValidator(string type)
    {
        // The type string must match exactly, and the comparison is case-sensitive. Any other type
        // returns null rather than throwing.
        return type == _validator.Type ? _validator : null;
    }
}
