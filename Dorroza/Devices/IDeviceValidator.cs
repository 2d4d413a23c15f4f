using Dorroza.Validation;

namespace Dorroza.Devices;

/// <summary>
/// Checks that a number names an existing device.
/// </summary>
public interface IDeviceValidator : IIntIdValidator;
