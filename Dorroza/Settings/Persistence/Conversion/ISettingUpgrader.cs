/*
 * Upgrades a setting from its JSON between two versions, returning a bool.
 */
using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence.Conversion;

internal interface ISettingUpgrader
{
    bool Upgrade<TSetting>(TSetting setting, string json, int fromVersion, int toVersion) where TSetting : ISetting;
}
