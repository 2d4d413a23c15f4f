/*
 * Pairs a byte buffer with an asynchronous, cancellable processing method.
 */
using Dorroza.Sockets;

namespace Dorroza.Ingestion.Printer.Communication;

internal interface IConnectionProcessor
{
    ByteBuffer Buffer { get; }

    Task ProcessAsync(CancellationToken cancellationToken);
}
