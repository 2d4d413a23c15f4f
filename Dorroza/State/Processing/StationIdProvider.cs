/*
 * Hands out preassigned ids for each station number in list order, and falls back to a
 * caller-given id when no list exists for that station or none were supplied at all.
 */
namespace Dorroza.State.Processing;

//------------------------------------------------------------------------------
// No interfaces since internal to the library.
#pragma warning disable CA1812

internal class StationIdProvider : IStationIdProvider
{
    private readonly Dictionary<int, IdInfo>? _stationIds;

    public StationIdProvider(List<Commands.OrderAddCommand.StationIdList>? stationIds)
    {
        // A null list leaves the map null; duplicate station numbers make ToDictionary throw
        // ArgumentException.
        _stationIds = stationIds?.ToDictionary(i => i.Station, i => new IdInfo(i.Ids));
    }

    //--------------------------------------------------------------------------

    public Guid GetId(int station, Guid whenMissing)
    {
        if (_stationIds is null)
        {
            return whenMissing;
        }

        if (!_stationIds.TryGetValue(station, out var info))
        {
            return whenMissing;
        }

        // Each call returns the next id and advances the index, e.g. ids [a, b] give a, then b; a
        // third call indexes past the end and throws ArgumentOutOfRangeException.
        return info.Ids[info.Index++];
    }

    //--------------------------------------------------------------------------

    private class IdInfo
    {
        public IdInfo(List<Guid> ids)
        {
            Ids = ids;
        }

        public List<Guid> Ids { get; }

        public int Index { get; set; }
    }
}
