using Dorroza.Settings.Site;
using System.Text.Json;

namespace Dorroza.Settings.Persistence.Conversion;

#if LOCALDB 
#pragma warning disable IDE0060
#endif

abstract class SettingUpgrade<T>(int fromVersion, int toVersion) : ISettingUpgrade where T : ISetting
{
    private readonly int _fromVersion = fromVersion;
    private readonly int _toVersion = toVersion;

    public Type Type => typeof(T);

    public int FromVersion => _fromVersion;

    public int ToVersion => _toVersion;

    protected abstract void Upgrade(T setting, JsonDocument jsonDocument, int version);

    void ISettingUpgrade.Upgrade(ISetting setting, JsonDocument jsonDocument, int version)
        => Upgrade((T)setting, jsonDocument, version);
}
