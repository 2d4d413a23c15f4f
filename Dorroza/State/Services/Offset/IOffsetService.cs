/*
 * Public contract for reading the current offset, with an Initialized flag and cancellable
 * asynchronous setup.
 */
#nullable enable
using Dorroza.State.Services.Offset.Notifications;

namespace Dorroza.State.Services.Offset;

public interface IOffsetService
{
    DateTimeOffset Offset { get; }

    bool Initialized { get; }

    Task InitializeAsync(CancellationToken cancellationToken);
}
