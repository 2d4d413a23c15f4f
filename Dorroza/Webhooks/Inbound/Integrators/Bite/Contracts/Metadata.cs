namespace Dorroza.Webhooks.Inbound.Integrators.Bite.Contracts;

/// <summary>
/// Another version's Bite event metadata, declared from BiteEvent with the members it reads;
/// nothing of this program uses it.
/// </summary>
public class Metadata
{
  public object? Click { get; set; }

  public object? Conversation_Data { get; set; }

  public List<Custom_Field>? Custom_Fields { get; set; }

  public object? Event_Survey { get; set; }

  public List<Event>? Events { get; set; }
}

public class Custom_Field
{
  public string? Value { get; set; }

  public string? Variable { get; set; }
}

public class Event
{
  public Event_Type Event_Type { get; set; }
}

public enum Event_Type
{
  Open
}
