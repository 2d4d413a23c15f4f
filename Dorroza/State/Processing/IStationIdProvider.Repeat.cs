/*
 * Maps a station number to a Guid and takes a fallback Guid named whenMissing.
 */
using Dorroza.State.Commands;
using System;

namespace Dorroza.State.Processing
{
    internal interface IStationIdProvider
    {
        Guid GetId(int station, Guid whenMissing);
    }
}
