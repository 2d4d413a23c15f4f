/*
 * Bite webhook payloads carry only metadata; extensions classify an event by which metadata
 * section is present and read a walk-in order id from custom fields.
 */
using Dorroza.Logging;
using Dorroza.Webhooks.Inbound.Integrators.Bite.Contracts;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorroza.Webhooks.Inbound.Integrators.Bite;

public enum BiteEventKind
{
  Conversation,
  Survey,
  Open,
  Click,
  Unknown
}

public class BiteEvent : ILoggable
{
  [JsonPropertyName("metadata")]
  public Metadata? Metadata { get; set; }

  public string GetLogMessage(JsonSerializerOptions options)
  => new
  {
    source = "bite",
    metadata = Metadata
  }
  .AsJson(options);

  public void Send()
  { }
}

public static class BiteEventExtension
{
  extension(BiteEvent @this)
  {
    // Arms are tried in order: both Conversation_Data and Click yield Conversation; Open needs the
    // last Events entry to be Open.
    public BiteEventKind GetEventType()
      => @this switch
      {
        { Metadata: { Conversation_Data: not null } } => BiteEventKind.Conversation,
        { Metadata: { Event_Survey: not null } } => BiteEventKind.Survey,
        { Metadata: { Events: not null and [.., { Event_Type: Event_Type.Open }] } } => BiteEventKind.Open,
        { Metadata: { Click: not null } } => BiteEventKind.Click,
        _ => BiteEventKind.Unknown
      };

    public bool HasWalkinOrderId(out string? value)
    {
      // First field named exactly walkinOrderId wins; a null event or value returns false.
      value = @this?.Metadata?.Custom_Fields?.FirstOrDefault(item => item.Variable == "walkinOrderId")?.Value;
      return value != null;
    }
  }
}
