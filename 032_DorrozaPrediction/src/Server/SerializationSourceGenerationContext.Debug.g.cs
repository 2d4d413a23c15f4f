namespace Dorroza.Prediction.Server
{
    [global::System.Text.Json.Serialization.JsonSourceGenerationOptionsAttribute(UseStringEnumConverter = true)]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Prediction.Site.Duration[]))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Prediction.Site.Item[]))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Prediction.Site.Duration[]))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Prediction.Site.Item[]))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Data.Site.PagedRequest))]
    internal partial class SerializationSourceGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext
    {
    }
}
