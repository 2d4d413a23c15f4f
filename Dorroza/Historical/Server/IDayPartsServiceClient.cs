/*
 * Cancellable async client that reads the last day-part push time, possibly null, and pushes
 * day-part lists.
 */
using Dorroza.Historical.Site;

namespace Dorroza.Historical.Server;

internal interface IDayPartsServiceClient
{
	Task<DateTimeOffset?> GetLastPushedAsync(CancellationToken cancellationToken);
	Task PushAsync(List<DayPart> dayParts, CancellationToken cancellationToken);
}
