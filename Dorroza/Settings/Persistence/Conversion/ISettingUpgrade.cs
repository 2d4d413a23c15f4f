/*
 * Describes one upgrade step for a setting type, from one version to another, using parsed JSON.
 */
using Dorroza.Settings.Site;
using System.Text.Json;

namespace Dorroza.Settings.Persistence.Conversion;

internal interface ISettingUpgrade
{
    Type Type { get; }
    int FromVersion { get; }
    int ToVersion { get; }

    void Upgrade(ISetting setting, JsonDocument jsonDocument, int version);
}
