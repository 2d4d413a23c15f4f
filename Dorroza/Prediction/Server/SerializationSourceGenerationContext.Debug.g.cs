namespace Dorroza.Prediction.Server
{
    // Named apart from the other parts' contexts: the JSON source generator names its files after the
    // class, so two contexts of one name in one assembly collide.
    [global::System.Text.Json.Serialization.JsonSourceGenerationOptionsAttribute(UseStringEnumConverter = true)]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Prediction.Site.Duration[]))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Prediction.Site.Item[]))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Prediction.Site.Duration[]))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Prediction.Site.Item[]))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Data.Site.PagedRequest))]
    internal partial class PredictionSerializationSourceGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext
    {
    }
}
