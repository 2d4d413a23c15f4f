/*
 * Holds one shared serializer options instance, copied from the optimal settings, that
 * additionally serializes enums as their names rather than numbers.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorroza.State.Persistence
{
   public class StateJsonSerializerOptions
   {
      private static readonly JsonSerializerOptions _default;

      static StateJsonSerializerOptions()
      {
         _default = new(Json.SerializerOptions.Optimal);
         _default.Converters.Add(new JsonStringEnumConverter());
      }

      public static JsonSerializerOptions Default => _default;
   }
}
