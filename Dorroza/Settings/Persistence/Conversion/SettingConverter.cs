/*
 * Turns stored setting rows into live settings and back. Reading deserializes the Properties JSON,
 * and when the row's Version differs from the caller's current version it asks the upgrader to
 * patch the object. Writing copies the row metadata and serializes the whole setting stamped with
 * the current version, so a row written here reads back as UpgradeResult.None.
 */
using Dorroza.Json;
using Dorroza.Settings.Persistence.Model;
using Dorroza.Settings.Site;
using Dorroza.Text.Json;
using System.Text.Json;

namespace Dorroza.Settings.Persistence.Conversion;

class SettingConverter(IJsonSerializer jsonSerializer, ISettingUpgrader upgrader) : ISettingConverter
{
    private readonly IJsonSerializer _jsonSerializer = jsonSerializer;
    private readonly ISettingUpgrader _upgrader = upgrader;

    public (TSetting Setting, UpgradeResult UpgradeResult) GetSetting<TSetting, TSettingInfo>(TSettingInfo settingInfo, int currentVersion)
        where TSetting : ISetting
        where TSettingInfo : SettingInfo
    {
        // The setting is built from the stored JSON before any upgrade, so upgrade steps patch an
        // object that already holds every property that still deserializes.
        var setting = _jsonSerializer.Deserialize<TSetting>(settingInfo.Properties);
        UpgradeResult upgradeResult;

        if (settingInfo.Version == currentVersion)
        {
            upgradeResult = UpgradeResult.None;
        }
        else if (_upgrader.Upgrade(setting, settingInfo.Properties, settingInfo.Version, currentVersion))
        {
            upgradeResult = UpgradeResult.Succeeded;
        }
        else
        {
            // The setting is still returned on failure, possibly partly upgraded, and the caller
            // decides what to do with it.
            upgradeResult = UpgradeResult.Failed;
        }

        return (setting, upgradeResult);
    }

    public TSettingInfo GetSettingInfo<TSettingInfo, TSetting>(TSetting setting, int currentVersion)
        where TSetting : ISetting
        where TSettingInfo : SettingInfo, new()
    {
        var settingInfo = new TSettingInfo
        {
            Change = setting.Change,
            Disabled = setting.Disabled,
            IsDeleted = setting.Deleted,
            Number = setting.Number,
            Updated = setting.Updated,
            Version = currentVersion,
            Properties = _jsonSerializer.Serialize(setting, SerializerOptions.Optimal),
        };

        return settingInfo;
    }
}
