/*
 * Moves queued items between stations and restores them. Restore takes its two stations in the
 * reverse parameter order from Move.
 */
namespace Dorroza.State.Processing
{
    internal interface IQueueItemMover
    {
        void Move(int fromStation, int toStation, bool includeInProgress);
        void Restore(int toStation, int fromStation, bool includeInProgress);
    }
}
