/*
 * The status values for a slot: backlog, released or started.
 */
namespace Dorroza.State.Timing.Stations;

enum SlotStatus
{
    Backlog,
    Released,
    Started
}
