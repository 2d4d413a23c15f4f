/*
 * Converts between a persisted SettingInfo record and an ISetting in both directions against a
 * current version number; the read direction also returns an UpgradeResult alongside the setting.
 */
using Dorroza.Settings.Persistence.Model;
using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence.Conversion;

internal interface ISettingConverter
{
    (TSetting Setting, UpgradeResult UpgradeResult) GetSetting<TSetting, TSettingInfo>(TSettingInfo settingInfo, int currentVersion)
        where TSetting : ISetting
        where TSettingInfo : SettingInfo;
    TSettingInfo GetSettingInfo<TSettingInfo, TSetting>(TSetting setting, int currentVersion)
        where TSettingInfo : SettingInfo, new()
        where TSetting : ISetting;
}
