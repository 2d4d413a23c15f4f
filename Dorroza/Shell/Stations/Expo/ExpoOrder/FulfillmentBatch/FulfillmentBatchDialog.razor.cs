/*
 * Shows a dialog listing the expo items of one order that belong to the fulfillment batch
 * identified by `Id`, sorted by guest and then by item name. Its actions send the state service a
 * request to add all currently eligible items to this batch, to remove one item from it, or to
 * remove every listed item. `LoadData` stores an unmaterialized query over `ExpoOrder.Items`, so
 * each render, count or `Any` call re-reads the order's current items. While the dialog is alive,
 * a fulfillment-batch change event on the order triggers a debounced re-render, which picks up the
 * new membership through that live query. The handler is attached in `OnInitialized` and detached
 * in `Dispose`.
 */
using Dorroza.Components.Device;
using Dorroza.Settings.Site;
using Dorroza.Shell.Components;
using Dorroza.Shell.Components.Buttons;
using Dorroza.Shell.Components.Chips;
using Dorroza.State;
using Dorroza.State.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Dorroza.Shell.Stations.Expo.ExpoOrder.FulfillmentBatch;

public class FulfillmentBatchDialog : BaseComponent
{
	#region Injects

	[Inject] private IStateService StateService { get; set; } = null!;

	#endregion Injects

	#region Parameters

	[CascadingParameter] private IMudDialogInstance MudDialog { get; set; } = null!;

	[Parameter] public IExpoOrder ExpoOrder { get; set; } = null!;

	[Parameter] public Guid Id { get; set; }

	#endregion Parameters

	protected override void OnInitialized()
	{
		base.OnInitialized();
		// Blazor assigns parameters before `OnInitialized`, so `ExpoOrder` is already available
		// here. This subscription must stay paired with the removal in `Dispose`, or the order
		// keeps a reference to a closed dialog.
		ExpoOrder.Changed += ExpoOrderChanged;
	}

	public override void Dispose()
	{
		// Detaches from the order before the base cleanup runs, so no change event reaches a
		// disposed component.
		ExpoOrder.Changed -= ExpoOrderChanged;
		base.Dispose();
	}

	/// <summary>
	/// Runs after every parameter assignment, so a new `Id` or `ExpoOrder` rebuilds the query
	/// against the new values.
	/// </summary>
	protected override void OnParametersSet() => LoadData();

	private void ExpoOrderChanged(IExpoOrder expoOrder, ExpoOrderChangeType changeType)
	{
		// Other change types are ignored here; only a batch change can alter which items this
		// dialog lists.
		if (changeType == ExpoOrderChangeType.FulfillmentBatch)
		{
			ReRenderDebounced();
		}
	}

	private void Close() => MudDialog.Close();

	/// <summary>
	/// One row of the list: the expo item id that remove requests need, plus the guest, name and
	/// quantity that are displayed.
	/// </summary>
	private class ViewModel
	{
		public Guid ExpoItemId { get; set; }
		public string Guest { get; set; } = String.Empty;
		public string ItemName { get; set; } = String.Empty;
		public int Quantity { get; set; }
	}

	/// <summary>
	/// Starts empty, so a render before `LoadData` shows no rows and hides the remove-all button.
	/// </summary>
	private IEnumerable<ViewModel> _viewModel = [];

	private void LoadData()
	{
		// The query is not materialized: every enumeration filters the current items again. For
		// example, items with `Id` for guests B and A come out as A then B, and an item moved out
		// of the batch vanishes on the next render.
		_viewModel = ExpoOrder.Items
			.Where(i => i.FulfillmentBatch == Id)
			.OrderBy(i => i.OrderItem.Guest)
			.ThenBy(i => i.OrderItem.Name)
			.Select(i => new ViewModel
			{
				ExpoItemId = i.Id,
				Guest = i.OrderItem.Guest,
				ItemName = i.OrderItem.Name,
				Quantity = i.Quantity
			});
	}

	private async Task AddAsync()
	{
		// The eligible items are copied into the request at click time, so items that become
		// eligible later are not included.
		AddFulfillmentBatch request = new()
		{
			ExpoOrder = ExpoOrder.Id,
			Id = Id,
			Items = [.. ExpoOrder.GetFulfillmentBatchEligibleItems()],
			Order = ExpoOrder.Order.Id,
			Station = CurrentStation.Settings.Number
		};
		// The dialog closes only after the service call completes; if the call throws, `Close` is
		// not reached and the dialog stays open.
		await StateService.AddFulfillmentBatchAsync(request);
		Close();
	}

	private async Task RemoveAsync(Guid id)
	{
		// Removes just the one clicked item. The order, expo order and station identify the
		// context, and `Id` names the batch being changed.
		RemoveFulfillmentBatch request = new()
		{
			ExpoOrder = ExpoOrder.Id,
			Id = Id,
			Items = [id],
			Order = ExpoOrder.Order.Id,
			Station = CurrentStation.Settings.Number
		};
		await StateService.RemoveFulfillmentBatchAsync(request);
		// Rebuilding and counting re-enumerate the items after the service call. Removing the last
		// remaining item therefore leaves zero rows, and the dialog closes.
		LoadData();
		if (_viewModel.Count() == 0)
		{
			Close();
		}
	}

	private async Task RemoveAsync()
	{
		// The ids come from enumerating the live query at click time, so the request covers
		// exactly the items in the batch at that moment.
		RemoveFulfillmentBatch request = new()
		{
			ExpoOrder = ExpoOrder.Id,
			Id = Id,
			Items = [.. _viewModel.Select(i => i.ExpoItemId)],
			Order = ExpoOrder.Order.Id,
			Station = CurrentStation.Settings.Number
		};
		await StateService.RemoveFulfillmentBatchAsync(request);
		Close();
	}

	/// <summary>
	/// The title shows the order name and, only when some items are eligible, the add button. The
	/// content shows one row per listed item, each with its own remove button. The actions show
	/// remove-all only when rows exist, and the close button always.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<MudDialog>(0);
        __builder.AddComponentParameter(1, "Style", "width: 600px; height: 600px;");
        __builder.AddAttribute(2, "TitleContent", (RenderFragment)((__builder2) => {
            __builder2.OpenComponent<KonStack>(3);
            __builder2.AddComponentParameter(4, "Row", true);
            __builder2.AddComponentParameter(5, "Style", "width: 100%;");
            __builder2.AddComponentParameter(6, "AlignItems", (object)AlignItems.Center);
            __builder2.AddComponentParameter(7, "Justify", (object)Justify.SpaceBetween);
            __builder2.AddAttribute(8, "ChildContent", (RenderFragment)((__builder3) => {
                __builder3.OpenComponent<MudText>(9);
                __builder3.AddComponentParameter(10, "Typo", (object)Typo.h5);
                __builder3.AddAttribute(11, "ChildContent", (RenderFragment)((__builder4) => {
                    __builder4.AddContent(12, ExpoOrder.Name);
                }
                ));
                __builder3.CloseComponent();
                // Eligibility is evaluated on every render, so the add button appears or
                // disappears as the order's items change.
                if (ExpoOrder.GetFulfillmentBatchEligibleItems().Count > 0)
                {
                    __builder3.OpenComponent<StateActionButton>(13);
                    __builder3.AddComponentParameter(14, "StartIcon", (string)("<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M4 6H2v14c0 1.1.9 2 2 2h14v-2H4V6zm16-4H8c-1.1 0-2 .9-2 2v12c0 1.1.9 2 2 2h12c1.1 0 2-.9 2-2V4c0-1.1-.9-2-2-2zm-1 9h-4v4h-2v-4H9V9h4V5h2v4h4v2z\"/>"));
                    __builder3.AddComponentParameter(15, "Variant", (object)Variant.Filled);
                    __builder3.AddComponentParameter(16, "Size", (object)Size.Large);
                    __builder3.AddComponentParameter(17, "Color", (object)Color.Success);
                    __builder3.AddComponentParameter(18, "OnClick", (object)EventCallback.Factory.Create<MouseEventArgs>((object)this, AddAsync));
                    __builder3.AddComponentParameter(19, "Class", "px-8 py-3");
                    __builder3.AddAttribute(20, "ChildContent", (RenderFragment)((__builder4) => {
                        __builder4.AddContent(21, Resources.AddReadyItems);
                    }
                    ));
                    __builder3.CloseComponent();
                }
            }
            ));
            __builder2.CloseComponent();
        }
        ));
        __builder.AddAttribute(22, "DialogContent", (RenderFragment)((__builder2) => {
            __builder2.OpenComponent<MudDivider>(23);
            __builder2.CloseComponent();
            {
                // Enumerating here runs the live query again. Each loop iteration has its own
                // `item` variable, so every row's callbacks refer to that row.
                foreach (var item in _viewModel)
                {
                    __builder2.OpenComponent<MudMenuItem>(24);
                    __builder2.AddComponentParameter(25, "Class", (object)"py-0");
                    __builder2.AddAttribute(26, "ChildContent", (RenderFragment)((__builder3) => {
                        __builder3.OpenComponent<KonStack>(27);
                        __builder3.AddComponentParameter(28, "Row", true);
                        __builder3.AddComponentParameter(29, "Style", "width: 100%;");
                        __builder3.AddComponentParameter(30, "AlignItems", (object)AlignItems.Center);
                        __builder3.AddComponentParameter(31, "Justify", (object)Justify.SpaceBetween);
                        __builder3.AddAttribute(32, "ChildContent", (RenderFragment)((__builder4) => {
                            __builder4.OpenComponent<KonStack>(33);
                            __builder4.AddComponentParameter(34, "Row", true);
                            __builder4.AddComponentParameter(35, "AlignItems", (object)AlignItems.Center);
                            __builder4.AddAttribute(36, "ChildContent", (RenderFragment)((__builder5) => {
                                __builder5.OpenComponent<QuantityChip>(37);
                                __builder5.AddComponentParameter(38, "Quantity", (int)item.Quantity);
                                __builder5.AddComponentParameter(39, "Typo", (object)Typo.body2);
                                __builder5.AddComponentParameter(40, "Size", (object)Size.Medium);
                                __builder5.AddComponentParameter(41, "Class", "mr-2");
                                __builder5.CloseComponent();
                                __builder5.AddMarkupContent(42, "\n                        ");
                                __builder5.OpenComponent<KonStack>(43);
                                __builder5.AddComponentParameter(44, "Style", "min-width: 170px;");
                                __builder5.AddAttribute(45, "ChildContent", (RenderFragment)((__builder6) => {
                                    __builder6.OpenComponent<MudText>(46);
                                    __builder6.AddComponentParameter(47, "Class", "justify-start");
                                    __builder6.AddComponentParameter(48, "Typo", (object)Typo.caption);
                                    __builder6.AddComponentParameter(49, "Style", "font-size: 0.75em;");
                                    __builder6.AddAttribute(50, "ChildContent", (RenderFragment)((__builder7) => {
                                        __builder7.AddContent(51, item.Guest);
                                    }
                                    ));
                                    __builder6.CloseComponent();
                                    __builder6.AddMarkupContent(52, "\n                            ");
                                    __builder6.OpenComponent<MudText>(53);
                                    __builder6.AddComponentParameter(54, "Class", "justify-start");
                                    __builder6.AddComponentParameter(55, "Typo", (object)Typo.body1);
                                    __builder6.AddComponentParameter(56, "Style", "line-height: 1;");
                                    __builder6.AddAttribute(57, "ChildContent", (RenderFragment)((__builder7) => {
                                        __builder7.OpenElement(58, "b");
                                        __builder7.AddContent(59, item.ItemName);
                                        __builder7.CloseElement();
                                    }
                                    ));
                                    __builder6.CloseComponent();
                                }
                                ));
                                __builder5.CloseComponent();
                            }
                            ));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(60, "\n                    ");
                            __builder4.OpenComponent<StateActionIconButton>(61);
                            __builder4.AddComponentParameter(62, "Icon", (string)("<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M7 11v2h10v-2H7zm5-9C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm0 18c-4.41 0-8-3.59-8-8s3.59-8 8-8 8 3.59 8 8-3.59 8-8 8z\"/>"));
                            // The lambda captures this row's expo item id, so the click removes
                            // only that item through the single-item overload.
                            __builder4.AddComponentParameter(63, "OnClick", (object)EventCallback.Factory.Create<MouseEventArgs>((object)this, (Func<Task>)(() => RemoveAsync(item.ExpoItemId))));
                            __builder4.CloseComponent();
                        }
                        ));
                        __builder3.CloseComponent();
                    }
                    ));
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(64, "\n            ");
                    __builder2.OpenComponent<MudDivider>(65);
                    __builder2.CloseComponent();
                
                }
            }
        }
        ));
        __builder.AddAttribute(66, "DialogActions", (RenderFragment)((__builder2) => {
            __builder2.OpenComponent<KonStack>(67);
            __builder2.AddComponentParameter(68, "Row", true);
            __builder2.AddComponentParameter(69, "Style", "width: 100%;");
            __builder2.AddComponentParameter(70, "Justify", (object)Justify.SpaceBetween);
            __builder2.AddComponentParameter(71, "Spacing", (int)2);
            __builder2.AddAttribute(72, "ChildContent", (RenderFragment)((__builder3) => {
                // `Any` re-runs the query, hiding remove-all as soon as the batch has no items.
                if (_viewModel.Any())
                {
                    __builder3.OpenComponent<StateActionButton>(73);
                    __builder3.AddComponentParameter(74, "StartIcon", (string)("<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm5 11H7v-2h10v2z\"/>"));
                    __builder3.AddComponentParameter(75, "Variant", (object)Variant.Outlined);
                    __builder3.AddComponentParameter(76, "Size", (object)Size.Large);
                    __builder3.AddComponentParameter(77, "Color", (object)Color.Default);
                    // Calls the parameterless overload, which removes every item currently listed
                    // and then closes the dialog.
                    __builder3.AddComponentParameter(78, "OnClick", (object)EventCallback.Factory.Create<MouseEventArgs>((object)this, (Func<Task>)(() => RemoveAsync())));
                    __builder3.AddComponentParameter(79, "Class", "px-8 py-3");
                    __builder3.AddAttribute(80, "ChildContent", (RenderFragment)((__builder4) => {
                        __builder4.AddContent(81, Resources.RemoveAll);
                    }
                    ));
                    __builder3.CloseComponent();
                }
                __builder3.OpenComponent<DialogActionButton>(82);
                __builder3.AddComponentParameter(83, "StartIcon", (string)("<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>"));
                __builder3.AddComponentParameter(84, "Color", (object)Color.Dark);
                // Closing needs no server call, so a plain `Action` is wrapped instead of an async
                // task.
                __builder3.AddComponentParameter(85, "OnClick", (object)EventCallback.Factory.Create((object)this, new Action(Close)));
                __builder3.AddAttribute(86, "ChildContent", (RenderFragment)((__builder4) => {
                    __builder4.AddContent(87, Resources.Close);
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
        }
        ));
        __builder.CloseComponent();
    }
}
