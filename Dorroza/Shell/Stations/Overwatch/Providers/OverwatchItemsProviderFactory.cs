/*
 * Creates an OverwatchItemsProvider for a given station number, handing each one the state and
 * order change notifier that the factory received once through its constructor.
 */
using Dorroza.State;
using Dorroza.State.Changes;

namespace Dorroza.Shell.Stations.Overwatch.Providers
{
	internal class OverwatchItemsProviderFactory : IOverwatchItemsProviderFactory
	{
		private IState _state;
		private IOrderChangeNotifier _orderChangeNotifier;

		public OverwatchItemsProviderFactory(IState state, IOrderChangeNotifier orderChangeNotifier)
		{
			_state = state;
			_orderChangeNotifier = orderChangeNotifier;
		}

		public OverwatchItemsProvider Create(int station)
		{
			return new OverwatchItemsProvider(_state, _orderChangeNotifier, station);
		}
	}
}
