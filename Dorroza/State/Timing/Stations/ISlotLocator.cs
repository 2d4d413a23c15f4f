/*
 * Locates station slots: Find returns a LocatedSlot directly, and Complete returns one for a
 * released station item.
 */
namespace Dorroza.State.Timing.Stations;

interface ISlotLocator
{
    LocatedSlot Complete(StationItem released);
    LocatedSlot Find();
}
