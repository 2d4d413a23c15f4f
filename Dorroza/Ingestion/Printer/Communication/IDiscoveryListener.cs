/*
 * Offers start and stop, the same shape as IConnectionListener.
 */
namespace Dorroza.Ingestion.Printer.Communication;

internal interface IDiscoveryListener
{
    void Start();

    void Stop();
}
