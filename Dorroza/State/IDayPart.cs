/*
 * Read-only view of a day part: its number, start, optional end and sync time, and per-station
 * metrics that can be listed or fetched by station number.
 */
namespace Dorroza.State;

using System;
using System.Collections.Generic;

public interface IDayPart
{
    DateTimeOffset? Ended { get; }

    Guid Id { get; }

    int Number { get; }

    DateTimeOffset Started { get; }

    IReadOnlyList<IStationMetrics> StationMetrics { get; }

    DateTimeOffset SyncTime { get; }

    IStationMetrics GetStationMetrics(int station);
}
