/*
 * Each of the three party actions (naming, sending, adding an order) awaits
 * ButtonFunctionProcessor with a fixed function name and a null parameter, so the processor
 * decides what each action does.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.Web;
using Dorroza.Shell.Views.Bases;
using MudBlazor;
using Dorroza.Shell.Services;
using Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Models.OrderViews;


namespace Dorroza.Shell.Views.Components.PartyNavigator
{
    public partial class PartyActionsComponent: BaseOrderingComponent
    {
        public async Task NamePartyAsync()
        {
            await ButtonFunctionProcessor.ProcessAsync("NameParty", null);
        }

        public async Task SendPartyAsync()
        {
            await ButtonFunctionProcessor.ProcessAsync("SendParty", null);
        }

        public async Task AddOrderAsync()
        {
            // The string sent is "AddOrderToParty", not the method's own name; only this string
            // reaches the processor.
            await ButtonFunctionProcessor.ProcessAsync("AddOrderToParty", null);
        }
    }
}
