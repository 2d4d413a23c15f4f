/*
 * Maps one message byte array to a result byte array.
 */
namespace Dorroza.Ingestion.Printer.Communication;

internal interface IMessageProcessor
{
    byte[] Process(byte[] message);
}
