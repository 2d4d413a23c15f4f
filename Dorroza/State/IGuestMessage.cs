using System;

namespace Dorroza.State;

/// <summary>
/// Represents a note from the guest.
/// </summary>
public interface IGuestMessage
{
    /// <summary>
    /// Integer that represents the guest message.
    /// </summary>
    /// <remarks>
    /// The actual meaning of the integer is defined elsewhere. For services like Square for Retail, that may be predefined canned messages. For other services it might represent a code that can then be looked up to get the type of message.
    /// </remarks>
    int GuestMessage { get; }

    /// <summary>
    /// Time the message was created.
    /// </summary>
    DateTimeOffset Time { get; }
}
