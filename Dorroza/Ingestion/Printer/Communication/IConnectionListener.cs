/*
 * Lets a caller start and stop a listener, with no result.
 */
namespace Dorroza.Ingestion.Printer.Communication;

internal interface IConnectionListener
{
    void Start();

    void Stop();
}
