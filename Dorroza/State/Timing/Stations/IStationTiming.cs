/*
 * One station's timing: its limits provider and reaction time, reservations made from a finish or
 * from a release, and Release and Restore, each taking a production item and a reservation.
 */
namespace Dorroza.State.Timing.Stations;

interface IStationTiming
{
    IStationLimitsProvider LimitsProvider { get; }
    int ReactionTime { get; }

    void Release(IProductionItem productionItem, StationReservation reservation);
    StationReservation ReserveFromFinish(IProductionItem productionItem, DateTimeOffset finish, DateTimeOffset earliestRelease);
    StationReservation ReserveFromRelease(IProductionItem productionItem, DateTimeOffset earliest);
    void Restore(IProductionItem productionItem, StationReservation reservation);
}
