/*
 * Byte-level link to a printer: connect, exchange raw byte arrays, disconnect, and dispose.
 */
namespace Dorroza.Printing.Printer.Connections;

public interface IPrinterConnection : IDisposable
{
  string Description { get; }
  bool IsConnected { get; }
  string Name { get; }
  Task ConnectAsync(CancellationToken cancellationToken);
  void Disconnect();
  /// <summary>
  /// Returns raw bytes; the interface defines no message framing.
  /// </summary>
  Task<byte[]> ReceiveAsync(CancellationToken cancellationToken);
  Task SendAsync(byte[] data, CancellationToken cancellationToken);
}
