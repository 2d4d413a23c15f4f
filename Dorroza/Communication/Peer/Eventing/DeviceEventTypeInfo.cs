namespace Dorroza.Communication.Peer.Eventing
{
    /// <summary>
    /// Describes a collection of events required for a device.
    /// </summary>
    /// <param name="TypeName">Name of the type of events.</param>
    /// <param name="StartingSequence">First event needed.</param>
    /// <param name="Count">Number of events needed.</param>
    public record DeviceEventTypeInfo(string TypeName, int StartingSequence, int Count)
    {
    }
}
