/*
 * Two leader synchronization modes: Full, or EventsOnly.
 */
#nullable enable
namespace Dorroza.State.Services.Synchronization;

internal enum LeaderSyncType
{
    Full,

    EventsOnly
}
