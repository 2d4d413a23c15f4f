namespace Dorroza.State.Eventing;

using System;

/// <summary>
/// Thrown by the event processor when an event can't be applied to state.
/// </summary>
public class ProcessingException : Exception
{
    public ProcessingException(string message) : base(message)
    {
    }

    public ProcessingException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
