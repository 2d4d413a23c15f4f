/*
 * Starts listening on a port, stops, and reports status changes through an event.
 */
using System;

namespace Dorroza.Communication.Api.Listening
{
    internal interface IListener
    {
        void Start(int port);
        void Stop(bool terminating = false);
        ListeningStatus Status { get; }
        event Action<ListeningStatus> StatusChanged;
    }
}
