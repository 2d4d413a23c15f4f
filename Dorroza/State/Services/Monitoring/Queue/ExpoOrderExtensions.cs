/*
 * Reports whether every item at the earliest expected release time, among items with positive
 * total duration, is expo-only.
 */
namespace Dorroza.State.Services.Monitoring.Queue;

internal static class ExpoOrderExtensions
{
	internal static Boolean FirstReleasingItemIsExpoOnly(
		this IExpoOrder order)
	{
		var minReleaseTime = order.Items.
			Where(item => item.TotalDuration > 0).
			Min(item => item.OrderItem.ExpectedReleaseTime);

		return order.Items.
			Where(item => item.OrderItem.ExpectedReleaseTime == minReleaseTime).
			All(item => item.IsExpoOnly);
	}
}
