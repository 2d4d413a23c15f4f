namespace Dorroza.Settings;

/// <summary>
/// Defines a change to a setting.
/// </summary>
/// <param name="number">The number of the setting that has been changed.</param>
/// <param name="type">The type of change that occurred.</param>
public class SettingChange(int number, SettingChange.SettingChangeType type)
{
  /// <summary>
  /// The number of the setting that has changed.
  /// </summary>
  public int Number => _number;

  /// <summary>
  /// The type of change that occurred.
  /// </summary>
  public SettingChangeType Type => _type;

  /// <summary>
  /// Both values are fixed at construction, so a change object never changes after it is handed to
  /// subscribers.
  /// </summary>
  private readonly int _number = number;
  private readonly SettingChangeType _type = type;

  /// <summary>
  /// The types of change that can occur.
  /// </summary>
  public enum SettingChangeType
  {
    /// <summary>
    /// The setting was loaded and may already exist.
    /// </summary>
    Load,

    /// <summary>
    /// A new setting was added.
    /// </summary>
    Add,

    /// <summary>
    /// An existing setting was updated.
    /// </summary>
    Update,

    /// <summary>
    /// A setting was deleted.
    /// </summary>
    Delete,
  }
}
