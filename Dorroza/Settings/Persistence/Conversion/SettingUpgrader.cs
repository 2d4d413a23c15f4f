/*
 * Applies registered upgrade steps to a setting by walking a chain, keyed by setting type and
 * start version, until the target version is reached.
 */
using Dorroza.Settings.Site;
using Dorroza.Text.Json;
using System.Text.Json;

namespace Dorroza.Settings.Persistence.Conversion;

class SettingUpgrader : ISettingUpgrader
{
    private readonly IJsonDocumentParser _jsonParser;
    private readonly Dictionary<Type, Dictionary<int, ISettingUpgrade>> _upgrades;

    public SettingUpgrader(IEnumerable<ISettingUpgrade> upgrades, IJsonDocumentParser jsonParser)
    {
        _jsonParser = jsonParser;
        // Each setting type gets its own map from FromVersion to step, so ToDictionary throws if
        // one type has two steps with the same FromVersion.
        _upgrades = upgrades
            .GroupBy(u => u.Type)
            .ToDictionary(g => g.Key, g => g.ToDictionary(i => i.FromVersion));
    }

    public bool Upgrade<TSetting>(TSetting setting, string json, int fromVersion, int toVersion)
        where TSetting : ISetting
    {
        if (!_upgrades.TryGetValue(typeof(TSetting), out var typeUpgrades))
        {
            return false;
        }

        var fromIndex = fromVersion;
        var jsonDocument = _jsonParser.Parse(json);

        // Example: DeviceSettings going from 1 to 3 runs Device2Upgrade (1 to 2), then
        // Device3Upgrade (2 to 3), and returns true. A missing link returns false after the
        // earlier steps have already changed the setting.
        while (fromIndex < toVersion)
        {
            if (!typeUpgrades.TryGetValue(fromIndex, out var upgrade))
            {
                return false;
            }

            upgrade.Upgrade(setting, jsonDocument, fromVersion);
            fromIndex = upgrade.ToVersion;
        }

        return true;
    }
}
