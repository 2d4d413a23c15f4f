/*
 * Bit flags that change how a batch of received events is processed.
 */
using System;

namespace Dorroza.State.Services.Eventing;

[Flags]
internal enum AddReceivedEventsOptions
{
    None = 0,
    IgnoreDuplicates = 1 << 0,
    FromSync = 1 << 1,
    WarnOnFailure = 1 << 2,
}
