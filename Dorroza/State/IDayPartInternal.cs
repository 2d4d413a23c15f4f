/*
 * Adds ending with end and received times, and an internal per-station metrics lookup, to a day
 * part.
 */
namespace Dorroza.State;

using System;

internal interface IDayPartInternal : IDayPart, IStateObject
{
    Guid Id { get; }

    void End(DateTimeOffset ended, DateTimeOffset received);

    IStationMetricsInternal GetStationMetricsInternal(int station);
}
