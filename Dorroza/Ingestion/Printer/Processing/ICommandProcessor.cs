/*
 * Processes a raw byte array of command data into a ProcessCommandResult.
 */
namespace Dorroza.Ingestion.Printer.Processing;

internal interface ICommandProcessor
{
    ProcessCommandResult Process(byte[] data);
}
