/*
 * Client contract for reading the server offset, which may come back null, and for setting it.
 */
#nullable enable
namespace Dorroza.State.Services.Server;

internal interface IOffsetServiceClient
{
    Task<DateTimeOffset?> GetOffsetAsync(CancellationToken cancellationToken);

    Task SetOffsetAsync(
        DateTimeOffset offset,
        CancellationToken cancellationToken);
}
