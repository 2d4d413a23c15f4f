/*
 * Driver contract for one numbered printer: connect through a named connection, apply a profile,
 * read serial number and status, and print a Document.
 */
using Dorroza.Printing.Documents;
using Dorroza.Printing.Printer.Connections;
using Dorroza.Settings.Site;

namespace Dorroza.Printing.Printer;

public interface IPrinter : IDisposable
{
  string ConnectionName { get; }
  bool IsConnected { get; }
  string Name { get; }
  int Number { get; }
  Task ApplyProfileAsync(PrinterProfile profile, CancellationToken cancellationToken);
  Task ConnectAsync(CancellationToken cancellationToken);
  void Disconnect();
  Task<string> GetSerialNumberAsync(CancellationToken cancellationToken);
  /// <summary>
  /// Resolves to Dorroza.Printing.Printer.PrinterStatus, only Normal or NoPaper, because the
  /// enclosing namespace wins over imports.
  /// </summary>
  Task<PrinterStatus> GetStatusAsync(CancellationToken cancellationToken);
  Task PrintAsync(Document document, CancellationToken cancellationToken);
}
