namespace Dorroza.Upgrade.Server
{
    [global::System.Text.Json.Serialization.JsonSourceGenerationOptionsAttribute(UseStringEnumConverter = true)]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Upgrade.DeviceInfo))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Upgrade.UpgradeInfo))]
    /// <summary>
    /// Named apart from the other parts' contexts: in one assembly the JSON source generator names
    /// its files after the class name alone.
    /// </summary>
    internal partial class UpgradeSerializationSourceGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext
    {
    }
}
