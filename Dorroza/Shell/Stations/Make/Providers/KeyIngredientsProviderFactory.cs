/*
 * Builds a key-ingredients provider for a given station, handing each one the same injected state
 * and calculator, so all providers share those dependencies.
 */
using Dorroza.Shell.Calculators;
using Dorroza.State;

namespace Dorroza.Shell.Stations.Make.Providers
{
    internal class KeyIngredientsProviderFactory : IKeyIngredientsProviderFactory
    {
        private readonly IState _state;
        private readonly IKeyIngredientCalculator _keyIngredientCalculator;

        public KeyIngredientsProviderFactory(IState state, IKeyIngredientCalculator keyIngredientCalculator)
        {
            _state = state;
            _keyIngredientCalculator = keyIngredientCalculator;
        }

        /// <summary>
        /// Each call returns a new provider; nothing is cached per station, so repeated calls for
        /// one station give separate instances.
        /// </summary>
        public KeyIngredientsProvider Create(int station)
        {
            return new KeyIngredientsProvider(_state, _keyIngredientCalculator, station);
        }
    }
}
