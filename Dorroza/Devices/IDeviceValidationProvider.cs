using Dorroza.Validation;

namespace Dorroza.Devices;

/// <summary>
/// Gives the validator of device numbers.
/// </summary>
public interface IDeviceValidationProvider : IIdValidationProvider<int>;
