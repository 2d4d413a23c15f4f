namespace Dorroza.State.Services.Server;

using System.Text.Json.Serialization;
using Dorroza.State.Site;

[JsonSourceGenerationOptions(
    UseStringEnumConverter = true)]
[JsonSerializable(typeof(List<Event>))]
[JsonSerializable(typeof(List<EventIdentifier>))]
[JsonSerializable(typeof(EventSummary))]
[JsonSerializable(typeof(EventsRequest))]
[JsonSerializable(typeof(DateTimeOffset?))]
internal partial class StateSerializationSourceGenerationContext : JsonSerializerContext;
