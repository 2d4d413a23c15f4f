/*
 * Provides the actions available on one order item. Each handler first selects that item on the
 * shared order, then asks the button function processor to run a named function, with or without
 * parameters. The item itself is never passed to the processor, so the selection made just before
 * each call is the only thing tying the function to this item.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Dorroza.Shell.Models.OrderViews;
using Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;
using Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;

namespace Dorroza.Shell.Views.Components.PartyNavigator
{
    public partial class ItemActionsComponent : Dorroza.Shell.Views.Bases.BaseOrderingComponent
    {
        /// <summary>
        /// Set by the parent component; every handler reads Item.Id, so a null Item throws before
        /// anything is selected or run.
        /// </summary>
        [Parameter]
        public OrderItemView Item { get; set; }

        public async Task DeleteItemAsync()
        {
            Order.SetItemSelection(Item.Id, true, true, true);
            // Delete takes no parameters, so null is passed; Split and Modify below do the same.
            await ButtonFunctionProcessor.ProcessAsync("Delete", null);
        }

        public async Task HoldItemAsync()
        {
            Order.SetItemSelection(Item.Id, true, true, true);
            // The hold values are fixed here, with zero minutes and unconditional settings, so
            // this component offers no way to change them.
            await ButtonFunctionProcessor.ProcessAsync
            (
                "HoldItems",
                new HoldItemsParameters
                {
                    Clusivity = Clusivity.Unconditional,
                    Minutes = 0,
                    ReleaseType = ReleaseType.Unconditional
                }
            );
        }

        public async Task ReleaseItemAsync()
        {
            Order.SetItemSelection(Item.Id, true, true, true);
            // SendOnRelease is fixed to false for every release made from this component.
            await ButtonFunctionProcessor.ProcessAsync
            (
                "ReleaseItems",
                new ReleaseItemsParameters
                {
                    SendOnRelease = false,
                }
            );
        }

        public async Task RepeatItemAsync()
        {
            Order.SetItemSelection(Item.Id, true, true, true);
            // PromptForQuantity is false, so the repeat runs without asking for a quantity.
            await ButtonFunctionProcessor.ProcessAsync
            (
                "RepeatItem",
                new RepeatItemParameters
                {
                    PromptForQuantity = false
                }
            );
        }

        public async Task SetMessageOnItemAsync()
        {
            Order.SetItemSelection(Item.Id, true, true, true);
            // An empty parameters object is passed here rather than null, unlike Delete, Split and
            // Modify.
            await ButtonFunctionProcessor.ProcessAsync
            (
                "SetItemMessage",
                new SetItemMessageParameters()
            );
        }
        
        public async Task SplitItemAsync()
        {
            Order.SetItemSelection(Item.Id, true, true, true);
            await ButtonFunctionProcessor.ProcessAsync("SplitItem", null);
        }
        
        public async Task ModifyAsync()
        {
            Order.SetItemSelection(Item.Id, true, true, true);
            await ButtonFunctionProcessor.ProcessAsync("Modify", null);
        }
    }
}
