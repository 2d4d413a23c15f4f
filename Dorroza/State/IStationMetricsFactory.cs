/*
 * Returns the internal metrics object for a given station number.
 */
namespace Dorroza.State;

internal interface IStationMetricsFactory
{
    IStationMetricsInternal Create(int station);
}
