using System;
using Dorroza.DataAnnotations;

namespace Dorroza.Upgrade;

/// <summary>Device information.</summary>
public class DeviceInfo {

  /// <summary>
  /// Fields are readonly and only set in the constructor, so a DeviceInfo never changes after it is
  /// built.
  /// </summary>
  private readonly string _platform;
  private readonly Version _version;

  /// <summary>Initialises a new instance.</summary>
  /// <param name="platform">The required platform.</param>
  /// <param name="version">The required version.</param>
  public DeviceInfo(string platform, Version version) {
    // Null is accepted here; any rejection depends on code that reads the RequiredValue attributes
    // on the properties.
    _platform = platform;
    _version = version;
  }

  /// <summary>Device platform.</summary>
  [RequiredValue]
  public string Platform { get { return _platform; } }

  /// <summary>Device version.</summary>
  [RequiredValue]
  public Version Version { get { return _version; } }

}
