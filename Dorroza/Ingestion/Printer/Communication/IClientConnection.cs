/*
 * Exposes a settable IP address for a client connection.
 */
using System.Net;

namespace Dorroza.Ingestion.Printer.Communication;

internal interface IClientConnection
{
    IPAddress IPAddress { get; set; }
}
