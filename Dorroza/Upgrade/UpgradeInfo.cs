using System;

namespace Dorroza.Upgrade;

/// <summary>Upgrade information.</summary>
public class UpgradeInfo {

  /// <summary>
  /// DateTimeOffset comparisons use the UTC instant, so reset times given with different offsets
  /// still compare correctly.
  /// </summary>
  private readonly DateTimeOffset _dataResetTime;
  private readonly string _url;
  private readonly Version _version;

  /// <summary>Initialises a new instance.</summary>
  /// <param name="dataResetTime">The required data reset time.</param>
  /// <param name="version">The required version.</param>
  /// <param name="url">The required URL.</param>
  public UpgradeInfo(DateTimeOffset dataResetTime, Version version, string url) {
    // Arguments are stored unchecked, so a null version or URL passes through. Unlike DeviceInfo,
    // these properties carry no RequiredValue attribute.
    _dataResetTime = dataResetTime;
    _url = url;
    _version = version;
  }

  /// <summary>Data reset time.</summary>
  public DateTimeOffset DataResetTime { get { return _dataResetTime; } }

  /// <summary>URL.</summary>
  public string Url { get { return _url; } }

  /// <summary>Version.</summary>
  public Version Version { get { return _version; } }

}
