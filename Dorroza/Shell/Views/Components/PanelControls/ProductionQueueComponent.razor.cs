/*
 * Builds the text list of production orders for a queue panel. Each time parameters are set, it
 * takes the production state's current orders and rebuilds the list from them, so the panel shows
 * only the order IDs present at that moment.
 */
using Microsoft.AspNetCore.Components;
using Dorroza.Shell.TemporarySettings.PanelControls;
using Dorroza.Shell.Views.Bases;
using Dorroza.Production.State;

namespace Dorroza.Shell.Views.Components.PanelControls
{
    public partial class ProductionQueueComponent
    {
        public string ContainerStyle => GetContainerStyle(Settings);

        public List<string> Orders { get; set; } = new();

        [Inject]
        public IProductionState ProductionState { get; set; } = null!;

        [Parameter]
        public ProductionQueue Settings { get; set; } = null!;

        private Guid queueId = Guid.Empty;

        // When the settings change, then update the UI.
        protected override void OnParametersSet()
        {
            base.OnParametersSet();

            var orders = ProductionState.Orders;

            // The list is cleared before refilling, so each parameter set replaces the entries
            // instead of appending duplicates.
            this.Orders.Clear();

            foreach (var order in orders)
            {
                // Only each order's Id, converted to text, is kept for display.
                this.Orders.Add(order.Id.ToString());
            }
        }
    }
}
