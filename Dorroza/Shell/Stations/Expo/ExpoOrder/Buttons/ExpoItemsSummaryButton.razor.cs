/*
 * Renders a large full-width button that summarizes an expo order and opens `ExpoOrderDialog` for
 * that order when clicked. The single `OrderIsMade` check sets the button colour, decides whether
 * a leading icon is drawn, and decides which label text `GetLabel` builds. The label shows either
 * the prepared message or a count of non-canceled item units. When the items span more than one
 * distinct fulfillment batch, it also shows a package count.
 */
using Dorroza.Components.Device;
using Dorroza.Shell.Components;
using Dorroza.Shell.Constants;
using Dorroza.State;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Dorroza.Shell.Stations.Expo.ExpoOrder.Buttons;

public class ExpoItemsSummaryButton : ComponentBase
{
	[Inject] private IDialogService DialogService { get; set; } = null!;

	[Parameter] public IExpoOrder ExpoOrder { get; set; } = null!;

	private Color GetButtonColor() => OrderIsMade() ? Color.Default : Color.Dark;

	private Color GetColor() => Color.Default;

	/// <summary>
	/// True only when no item is unapproved or has a cancel time; an order with no items therefore
	/// counts as made, because `Any` over an empty list is false.
	/// </summary>
	private bool OrderIsMade() => ExpoOrder.Items.Any(i => i.OrderItem.OrderItemReview.Status != OrderItemReviewStatus.Approved || i.OrderItem.CanceledTime != null) == false;

	private string GetLabel()
	{
		// Adds up the units of items not marked canceled; for example, items of 2 and 3 with the 3
		// canceled give 2.
		int quantity = ExpoOrder.Items
			.Where(i => !i.IsCanceled)
			.Sum(i => i.Quantity);
		// `Distinct` runs before nulls are dropped, so batches A, A, null and B count as 2
		// packages and unbatched items add nothing.
		int packages = ExpoOrder.Items
			.Select(i => i.FulfillmentBatch)
			.Distinct()
			.Count(i => i != null);

		string text = "";

		if (OrderIsMade())
		{
			text += " " + Resources.OrderIsPrepared;
		}
		else if (quantity == 1)
		{
			text = $"{quantity:n0} {Resources.Item}";
		}
		else
		{
			text = $"{quantity:n0} {Resources.Items}";
		}

		// A single package adds nothing, so an order with 5 units in 2 batches reads as the count,
		// the Items resource, then "(2 …)" with the Packages resource.
		if (packages > 1)
		{
			text += $" ({packages:n0} {Resources.Packages})";
		}

		return text;
	}

	private async Task OpenOrderAsync()
	{
		DialogParameters<ExpoOrderDialog> parameters = new()
		{
			{ x => x.ExpoOrder, ExpoOrder }
		};

		// Shows the dialog with no title and the blurred options. Only the showing is awaited, not
		// the dialog's result.
		await DialogService.ShowAsync<ExpoOrderDialog>(null, parameters, DialogConstants.OptionsBlurred);
	}

	protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<KonButton>(0);
        __builder.AddComponentParameter(1, "Variant", (object)Variant.Filled);
        __builder.AddComponentParameter(2, "FullWidth", true);
        __builder.AddComponentParameter(3, "Size", (object)Size.Large);
        __builder.AddComponentParameter(4, "Style", "min-width: 390px; height: 50px;");
        __builder.AddComponentParameter(5, "OnClick", (object)EventCallback.Factory.Create<MouseEventArgs>((object)this, OpenOrderAsync));
        __builder.AddComponentParameter(6, "Color", (object)(Color)(GetButtonColor()));
        // The icon is added only for a made order, and it sits before the label inside the same
        // button.
        __builder.AddAttribute(7, "ChildContent", (RenderFragment)((__builder2) => {
            if (OrderIsMade())
            {
                __builder2.OpenComponent<MudIcon>(8);
                __builder2.AddComponentParameter(9, "Icon", (string)("<g><path d=\"M20,4v12H8V4H20 M20,2H8C6.9,2,6,2.9,6,4v12c0,1.1,0.9,2,2,2h12c1.1,0,2-0.9,2-2V4C22,2.9,21.1,2,20,2L20,2z M12.47,14 L9,10.5l1.4-1.41l2.07,2.08L17.6,6L19,7.41L12.47,14z M4,6H2v14c0,1.1,0.9,2,2,2h14v-2H4V6z\"/><path d=\"M0,0h24v24H0V0z\" fill=\"none\"/></g>"));
                __builder2.AddComponentParameter(10, "Class", "mr-1");
                __builder2.AddComponentParameter(11, "Color", (object)(Color)(GetColor()));
                __builder2.CloseComponent();
            }
            __builder2.OpenComponent<MudText>(12);
            __builder2.AddComponentParameter(13, "Typo", (object)Typo.body1);
            __builder2.AddComponentParameter(14, "Color", (object)(Color)(GetColor()));
            __builder2.AddAttribute(15, "ChildContent", (RenderFragment)((__builder3) => {
                __builder3.AddContent(16, GetLabel());
            }
            ));
            __builder2.CloseComponent();
        }
        ));
        __builder.CloseComponent();
    }
}
