/*
 * Creates a connection processor for a given client socket.
 */
using Dorroza.Sockets;

namespace Dorroza.Ingestion.Printer.Communication;

internal interface IConnectionProcessorFactory
{
    IConnectionProcessor CreateProcessor(ISocket clientSocket);
}
