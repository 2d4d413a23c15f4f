/*
 * Internal extension of IOffsetService that exposes a nullable raw offset and an OffsetChanged
 * event carrying a bool. It also adds cancellable operations to advance the offset and to set it.
 */
#nullable enable
namespace Dorroza.State.Services.Offset;

internal interface IOffsetServiceInternal : IOffsetService
{
    DateTimeOffset? OffsetInternal { get; }

    event Action<DateTimeOffset, bool> OffsetChanged;

    Task AdvanceOffsetAsync(DateTimeOffset newOffset, CancellationToken cancellationToken);

    Task SetOffsetAsync(DateTimeOffset offset, bool fromSync, CancellationToken cancellationToken);
}
