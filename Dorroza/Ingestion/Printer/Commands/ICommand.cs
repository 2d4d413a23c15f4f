/*
 * Contract for a command: its leading bytes, payload size and execution.
 */
namespace Dorroza.Ingestion.Printer.Commands;

internal interface ICommand
{
    byte[] Code { get; }

    byte[] Execute(byte[] data);

    int GetPayloadLength(byte[] data);
}
