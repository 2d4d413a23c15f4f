/*
 * Holds one shared JsonSerializerOptions built from the web defaults (camelCase names), which
 * omits properties holding default values when writing and takes type metadata from the
 * source-generated SerializationSourceGenerationContext.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace Dorroza.Messaging.Server;

/// <summary>
/// The options are built once by the static initializer, and Web returns that same instance to
/// every caller.
/// </summary>
internal class JsonSerializerOptionsCache
{
// =============================================  Internal Properties  =====================================================
    internal static JsonSerializerOptions Web => _web;
// =============================================  Private Fields  ==========================================================
    private static readonly JsonSerializerOptions _web = new(JsonSerializerDefaults.Web)
    {
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingDefault,
        TypeInfoResolver = SerializationSourceGenerationContext.Default
    };
}
