/*
 * Implements IClientConnection as a plain holder for one settable IP address.
 */
using System.Net;

namespace Dorroza.Ingestion.Printer.Communication;

internal class ClientConnection : IClientConnection
{
    public IPAddress IPAddress { get; set; }
}
