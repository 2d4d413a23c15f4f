/*
 * Creates an IExceptionProcessor instance on each call.
 */
namespace Dorroza.Ingestion.Printer.Generation.Exceptions;

public interface IExceptionProcessorFactory
{
    IExceptionProcessor CreateProcessor();
}
