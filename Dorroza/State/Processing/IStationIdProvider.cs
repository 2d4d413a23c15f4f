/*
 * Supplies an id for a station number, or the given fallback id.
 */
namespace Dorroza.State.Processing;

//------------------------------------------------------------------------------
#pragma warning disable CA1812

internal interface IStationIdProvider
{
    Guid GetId(int station, Guid whenMissing);
}
