namespace Dorroza.Upgrade.Server
{
    [global::System.Text.Json.Serialization.JsonSourceGenerationOptionsAttribute(UseStringEnumConverter = true)]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Upgrade.DeviceInfo))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Upgrade.UpgradeInfo))]
    internal partial class SerializationSourceGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext
    {
    }
}
