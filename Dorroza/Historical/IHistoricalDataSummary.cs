/*
 * Returns a cached last push time, or null, per synchronizer type.
 */
namespace Dorroza.Historical;

using Synchronizers;

public interface IHistoricalDataSummary
{
	DateTimeOffset? GetCachedLastPush(SynchronizerType synchronizerType);
}
