/*
 * Declares a contract for a historical data service that can be started and stopped.
 */
namespace Dorroza.Historical
{
	public interface IHistoricalDataService
	{
		void Start();
		void Stop();
	}
}
