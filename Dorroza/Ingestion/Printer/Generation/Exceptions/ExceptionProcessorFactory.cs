/*
 * Creates a new ExceptionProcessor on each call with the shared text parser, so pending-exception
 * state is never shared between processors.
 */
namespace Dorroza.Ingestion.Printer.Generation.Exceptions;

internal class ExceptionProcessorFactory(ITextParser textParser) : IExceptionProcessorFactory
{
    private readonly ITextParser _textParser = textParser;

    public IExceptionProcessor CreateProcessor()
    {
        return new ExceptionProcessor(_textParser);
    }
}
