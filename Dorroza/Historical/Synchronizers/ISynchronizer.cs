/*
 * One synchronizer: its type, a nullable cached last push, a settable nullable next due time,
 * Reset and cancellable sync.
 */
namespace Dorroza.Historical.Synchronizers;

internal interface ISynchronizer
{
	DateTimeOffset? CachedLastPushed { get; }
	DateTimeOffset? NextDue { get; set; }
	SynchronizerType SynchronizerType { get; }

	void Reset();
	Task SynchronizeAsync(CancellationToken cancellationToken);
}
