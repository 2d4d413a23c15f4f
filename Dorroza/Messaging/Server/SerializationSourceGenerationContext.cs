using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace Dorroza.Messaging.Server;

/// <summary>
/// The type metadata of the requests sent to the server's messaging services, with enums written by
/// name. Built by reflection: in this one-assembly build the JSON source generator cannot take a
/// second context of this name, as its generated file names leave out the namespace.
/// </summary>
internal static class SerializationSourceGenerationContext
{
    internal static IJsonTypeInfoResolver Default { get; } = new DefaultJsonTypeInfoResolver
    {
        Modifiers = { WriteEnumsByName }
    };

    private static void WriteEnumsByName(JsonTypeInfo typeInfo)
    {
        foreach (var property in typeInfo.Properties)
        {
            var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            if (type.IsEnum)
                property.CustomConverter = new JsonStringEnumConverter();
        }
    }
}
