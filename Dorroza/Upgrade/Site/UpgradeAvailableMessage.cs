using Dorroza.Notification.Site;

namespace Dorroza.Upgrade.Site;

/// <summary>Indicates an upgrade is available.</summary>
public class UpgradeAvailableMessage : IMessage {

  /// <summary>Initialises a new instance.</summary>
  public UpgradeAvailableMessage() {
  }

}
