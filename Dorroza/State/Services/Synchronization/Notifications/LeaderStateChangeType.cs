/*
 * Public kinds of leader state change: offset, events added and events ignored.
 */
#nullable enable
namespace Dorroza.State.Services.Synchronization.Notifications;

public enum LeaderStateChangeType
{
    Offset,

    EventsAdded,

    EventsIgnored,
}
