/*
 * Times a reservation booked and two flags that Release and Restore read. InProgress means the
 * item is or will be in the started queue. Contrived makes both leave released items untouched.
 */
using Dorroza.State.Timing.Calculations;

namespace Dorroza.State.Timing.Stations;

internal class StationReservation : TimeCalculation
{
    public StationReservation
    (
        DateTimeOffset release,
        DateTimeOffset start,
        DateTimeOffset finish,
        bool inProgress,
        bool contrived = false
    )
        : base(release, start, finish)
    {
        Contrived = contrived;
        InProgress = inProgress;
    }

    internal bool Contrived { get; }

    internal bool InProgress { get; }
}
