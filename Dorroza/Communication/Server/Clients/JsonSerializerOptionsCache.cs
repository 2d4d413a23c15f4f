/*
 * Holds one shared JsonSerializerOptions for server traffic: web defaults (camelCase names,
 * case-insensitive reading), properties at their default value omitted when writing, and type
 * metadata taken from the source-generated context.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorroza.Communication.Server.Clients
{
  static class JsonSerializerOptionsCache
  {
    private static readonly JsonSerializerOptions _web = new(JsonSerializerDefaults.Web)
    {
      DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingDefault,
      TypeInfoResolver = ServerSerializationSourceGenerationContext.Default
    };

    internal static JsonSerializerOptions Web
    { get { return _web; } }
  }
}
