/*
 * Shows one selected modifier as a 40px row inside a modifier group list and lets the user change
 * or remove it. The row is built by hand through a chain of render-fragment methods: a swipe area
 * wraps a paper, a drawer container, a right-anchored delete drawer and a list item whose row
 * holds indented details, a spacer and the price. Swiping toggles the drawer through the
 * DrawerOpen and DrawerStyle properties, which the next render reads. The quantity chip, the
 * modifier-code menu, the edit button and the delete button each change the Item or Modifier
 * parameter in place, directly or through a service, and then raise ModifierGroupChanged with the
 * ModifierGroup parameter so the parent can react.
 */
using System;
using System.Threading.Tasks;
using Dorroza.Components.Device;
using Dorroza.Shell.Models.ModifyViews;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Services.InputDialog;
using Dorroza.Shell.Services.Modifier;
using Dorroza.Shell.Views.Bases;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Dorroza.Shell.Views.Components.Modify
{
    public class ModifierComponent : BaseComponent
    {
        /// <summary>
        /// SVG path markup passed to MudIcon as the delete button's icon.
        /// </summary>
        private const string DeleteIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M6 19c0 1.1.9 2 2 2h8c1.1 0 2-.9 2-2V7H6v12zM19 4h-3.5l-1-1h-5l-1 1H5v2h14V4z\"/>";
        /// <summary>
        /// SVG path markup used as the close icon of both code chips, so the chip's trailing icon
        /// shows this shape.
        /// </summary>
        private const string ExpandIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M7.41 8.59L12 13.17l4.59-4.58L18 10l-6 6-6-6 1.41-1.41z\"/>";

        [Inject] public IModifierService ModifierService { get; set; }
        [Inject] public IInputDialogService InputDialogService { get; set; }
        [Parameter] public ModifierGroupView ModifierGroup { get; set; }
        [Parameter] public SelectedModifierView Modifier { get; set; }
        [Parameter] public ModifierGroupItemView Item { get; set; }
        [Parameter] public int Level { get; set; }
        [Parameter] public EventCallback<ModifierGroupView> ModifierGroupChanged { get; set; }

        /// <summary>
        /// Replaced by the component reference capture in RenderDrawerAndItem each time the drawer
        /// renders.
        /// </summary>
        private MudBlazor.MudDrawer mudDrawer = new();
        /// <summary>
        /// Bound to the drawer's Open attribute and written back by its OpenChanged callback, so
        /// both swipes and the drawer itself can change it.
        /// </summary>
        public bool DrawerOpen { get; set; }
        /// <summary>
        /// Inline style of the drawer; Delete sets it to hide the drawer, and OnSwipe resets it to
        /// empty.
        /// </summary>
        public string DrawerStyle { get; set; } = "";

        /// <summary>
        /// Maps the swipe direction onto the right-anchored drawer: right-to-left pulls it open,
        /// left-to-right pushes it closed, and any other direction only clears DrawerStyle.
        /// Clearing DrawerStyle first makes the drawer visible again after Delete hid it.
        /// </summary>
        public void OnSwipe(MudBlazor.SwipeDirection direction)
        {
            DrawerStyle = "";
            if (direction == MudBlazor.SwipeDirection.LeftToRight)
            {
                DrawerOpen = false;
                this.StateHasChanged();
            }
            else if (direction == MudBlazor.SwipeDirection.RightToLeft)
            {
                DrawerOpen = true;
                this.StateHasChanged();
            }
        }

        /// <summary>
        /// Clears every modifier on the item, not only this row's modifier, then tells the parent
        /// the group changed.
        /// </summary>
        public void Delete()
        {
            DrawerStyle = "display: none;";// needed otherwise the close animation of the drawer will display
            DrawerOpen = false;
            Item.ClearModifiers();
            ModifierGroupChanged.InvokeAsync(ModifierGroup);
        }

        /// <summary>
        /// Stores the chosen code on this row's modifier and reports the whole group, not the
        /// modifier, to the parent.
        /// </summary>
        public void ModifierCode(ModifierCodeView modifierCode)
        {
            Modifier.ModifierCode = modifierCode;
            ModifierGroupChanged.InvokeAsync(ModifierGroup);
        }

        /// <summary>
        /// Does nothing for items without nested modifier groups, which matches RenderItemDetails
        /// showing the edit button only for them. Item is replaced by the dialog's result, and the
        /// parent is sent ModifierGroup, not the new Item.
        /// </summary>
        public async Task EditModifierAsync()
        {
            if (Item.HasModifierGroups)
            {
                Item = await ModifierService.OpenModifierGroupsDialogAsync(Item);
                await ModifierGroupChanged.InvokeAsync(ModifierGroup);
            }
        }

        public async Task UpdateQuantityAsync()
        {
            // An empty or null result is treated as a cancel, and nothing changes. The lower bound
            // passed is zero, so zero can come back.
            var quantityString = await InputDialogService.OpenNumericKeypadAsync(Resources.Modify.EnterQuantity, "", NumericKeypadType.Integer, 4, decimal.Zero, decimal.MaxValue);
            if (!string.IsNullOrEmpty(quantityString))
            {
                var qty = int.Parse(quantityString);
                // A quantity of zero removes the item's modifiers instead of storing 0. For
                // example, entering 0 clears them, and entering 3 sets Quantity to 3, which
                // RenderPrice then multiplies by Price.
                if (qty == 0)
                {
                    Item.ClearModifiers();
                }
                else
                {
                    Modifier.Quantity = qty;
                }
                // Raised only when the keypad returned a value, so a cancelled dialog does not
                // notify the parent.
                await ModifierGroupChanged.InvokeAsync(ModifierGroup);
            }

        }

        /// <summary>
        /// Each render fragment below keeps fixed, distinct sequence numbers for its frames so
        /// Blazor's diffing can match them between renders. A new frame needs its own literal
        /// number rather than a computed one.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudBlazor.MudSwipeArea>(0);
            // Only the swipe direction is passed on; OnSwipe decides what it means.
            builder.AddAttribute(1, "OnSwipeEnd", EventCallback.Factory.Create<MudBlazor.SwipeEventArgs>(this, e => OnSwipe(e.SwipeDirection)));
            builder.AddAttribute(2, "Style", "width: 100%;");
            // The paper, drawer container and row below are all supplied as nested ChildContent
            // fragments.
            builder.AddAttribute(3, "ChildContent", (RenderFragment)RenderSwipeContent);
            builder.CloseComponent();
        }

        private void RenderSwipeContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudBlazor.MudPaper>(4);
            builder.AddAttribute(5, "Height", "40px");
            // overflow:hidden keeps the closed drawer from showing outside the 40px row, and
            // position:relative keeps the drawer's placement inside it.
            builder.AddAttribute(6, "Style", "overflow:hidden; position:relative;");
            builder.AddAttribute(7, "Elevation", 0);
            builder.AddAttribute(8, "Square", true);
            builder.AddAttribute(9, "Outlined", false);
            builder.AddAttribute(10, "ChildContent", (RenderFragment)RenderDrawerContainer);
            builder.CloseComponent();
        }

        private void RenderDrawerContainer(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudBlazor.MudDrawerContainer>(11);
            builder.AddAttribute(12, "Class", "mud-height-full");
            builder.AddAttribute(13, "ChildContent", (RenderFragment)RenderDrawerAndItem);
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders the delete drawer and the visible row side by side in the drawer container. The
        /// drawer's Style and Open values are read here on every render, so changes made by OnSwipe
        /// or Delete take effect on the next render.
        /// </summary>
        private void RenderDrawerAndItem(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudBlazor.MudDrawer>(14);
            builder.AddAttribute(15, "Fixed", false);
            builder.AddAttribute(16, "Width", "100px");
            builder.AddAttribute(17, "Style", DrawerStyle);
            builder.AddAttribute(18, "Elevation", 0);
            builder.AddAttribute(19, "Anchor", MudBlazor.Anchor.Right);
            builder.AddAttribute(20, "Class", "swipe-delete-drawer");
            builder.AddAttribute(21, "Variant", MudBlazor.DrawerVariant.Responsive);
            builder.AddAttribute(22, "ClipMode", MudBlazor.DrawerClipMode.Never);
            builder.AddAttribute(23, "Open", DrawerOpen);
            // Keeps DrawerOpen in step when the drawer itself changes its open state.
            builder.AddAttribute(24, "OpenChanged", EventCallback.Factory.Create<bool>(this, value => DrawerOpen = value));
            builder.AddAttribute(25, "ChildContent", (RenderFragment)RenderDeleteButton);
            builder.AddComponentReferenceCapture(36, component => mudDrawer = (MudBlazor.MudDrawer)component);
            builder.CloseComponent();
            builder.AddMarkupContent(37, "\n            \n            ");
            builder.OpenComponent<MudBlazor.MudListItem<string>>(38);
            builder.AddAttribute(39, "Style", "height: 40px;");
            builder.AddAttribute(40, "Gutters", false);
            builder.AddAttribute(41, "ChildContent", (RenderFragment)RenderItemRow);
            builder.CloseComponent();
        }

        private void RenderDeleteButton(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudBlazor.MudButton>(26);
            builder.AddAttribute(27, "Variant", MudBlazor.Variant.Text);
            builder.AddAttribute(28, "Style", "height: 40px; color: #fff;");
            builder.AddAttribute(29, "Size", MudBlazor.Size.Small);
            // Clicking the button runs Delete, which hides and closes the drawer and clears the
            // item's modifiers.
            builder.AddAttribute(30, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Delete));
            builder.AddAttribute(31, "ChildContent", (RenderFragment)(iconBuilder =>
            {
                iconBuilder.OpenComponent<MudBlazor.MudIcon>(32);
                iconBuilder.AddAttribute(33, "Icon", DeleteIcon);
                iconBuilder.AddAttribute(34, "Size", MudBlazor.Size.Medium);
                iconBuilder.AddAttribute(35, "Class", "pr-1");
                iconBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void RenderItemRow(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudBlazor.MudStack>(42);
            builder.AddAttribute(43, "Row", true);
            builder.AddAttribute(44, "Justify", (MudBlazor.Justify?)MudBlazor.Justify.SpaceBetween);
            builder.AddAttribute(45, "AlignItems", (MudBlazor.AlignItems?)MudBlazor.AlignItems.Center);
            builder.AddAttribute(46, "Style", "height: 40px;");
            builder.AddAttribute(47, "Class", "px-2 ma-0");
            builder.AddAttribute(48, "ChildContent", (RenderFragment)RenderItemColumns);
            builder.CloseComponent();
        }

        private void RenderItemColumns(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudBlazor.MudElement>(49);
            // Indents nested modifiers by 25px per level, for example Level 2 gives a 50px left
            // margin and Level 0 gives none.
            builder.AddAttribute(50, "Style", $"margin-left: {25 * Level}px;");
            builder.AddAttribute(51, "ChildContent", (RenderFragment)RenderItemDetails);
            builder.CloseComponent();
            // The spacer between the two MudElement parts pushes the price to the right edge of
            // the row.
            builder.AddMarkupContent(107, "\n                    ");
            builder.OpenComponent<MudBlazor.MudSpacer>(108);
            builder.CloseComponent();
            builder.AddMarkupContent(109, "\n                    ");
            builder.OpenComponent<MudBlazor.MudElement>(110);
            builder.AddAttribute(111, "ChildContent", (RenderFragment)RenderPrice);
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds up to three parts in order: a quantity chip when the group allows quantities, a
        /// code menu when the group defines modifier codes, and the item name, shown as an edit
        /// button when the item has nested groups or as plain text otherwise.
        /// </summary>
        private void RenderItemDetails(RenderTreeBuilder builder)
        {
            if (ModifierGroup.QuantityAllowed)
            {
                builder.OpenComponent<MudBlazor.MudChip<string>>(52);
                builder.AddAttribute(53, "Size", MudBlazor.Size.Small);
                builder.AddAttribute(54, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, UpdateQuantityAsync));
                // The chip shows the current quantity, and clicking it opens the numeric keypad
                // through UpdateQuantityAsync.
                builder.AddAttribute(55, "ChildContent", (RenderFragment)(chipBuilder => chipBuilder.AddContent(56, Modifier.Quantity)));
                builder.CloseComponent();
            }

            if (ModifierGroup.ModifierCodes.Count > 0)
            {
                // Selected ingredients get a chip that always shows the current code and turns red
                // for a No code. Other items get a chip that shows "+" until a code is chosen.
                // Both menus list the same codes.
                if (Item.Ingredient && Item.Selected)
                {
                    builder.OpenComponent<MudBlazor.MudMenu>(57);
                    builder.AddAttribute(58, "AnchorOrigin", MudBlazor.Origin.BottomLeft);
                    builder.AddAttribute(59, "TransformOrigin", MudBlazor.Origin.TopLeft);
                    builder.AddAttribute(60, "Ripple", false);
                    builder.AddAttribute(61, "DropShadow", false);
                    builder.AddAttribute(62, "ActivatorContent", (RenderFragment)RenderIngredientCodeChip);
                    builder.AddAttribute(71, "ChildContent", (RenderFragment)RenderModifierCodeItems);
                    builder.CloseComponent();
                }
                else
                {
                    builder.OpenComponent<MudBlazor.MudMenu>(76);
                    builder.AddAttribute(77, "AnchorOrigin", MudBlazor.Origin.BottomLeft);
                    builder.AddAttribute(78, "TransformOrigin", MudBlazor.Origin.TopLeft);
                    builder.AddAttribute(79, "Ripple", false);
                    builder.AddAttribute(80, "DropShadow", false);
                    builder.AddAttribute(81, "ActivatorContent", (RenderFragment)RenderModifierCodeChip);
                    builder.AddAttribute(91, "ChildContent", (RenderFragment)RenderModifierCodeItems);
                    builder.CloseComponent();
                }
            }

            if (Item.HasModifierGroups)
            {
                builder.OpenComponent<MudBlazor.MudButton>(96);
                builder.AddAttribute(97, "Color", MudBlazor.Color.Default);
                builder.AddAttribute(98, "Variant", MudBlazor.Variant.Outlined);
                builder.AddAttribute(99, "DropShadow", false);
                builder.AddAttribute(100, "Ripple", false);
                builder.AddAttribute(101, "Size", MudBlazor.Size.Small);
                // The border colour follows the current theme's divider colour.
                builder.AddAttribute(102, "Style", "text-transform: none; padding: 4px 18px; font-weight: normal; border-color: " + UIState.Theme.Divider + ";");
                builder.AddAttribute(103, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, EditModifierAsync));
                builder.AddAttribute(104, "ChildContent", (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(105, Item.Name)));
                builder.CloseComponent();
            }
            else
            {
                builder.AddContent(106, Item.Name);
            }
        }

        private void RenderIngredientCodeChip(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudBlazor.MudChip<string>>(63);
            // A handler is given only so the chip renders its close icon, here ExpandIcon as a
            // dropdown hint. The handler itself does nothing, so clicking the icon changes nothing
            // here.
            builder.AddAttribute(64, "OnClose", EventCallback.Factory.Create<MudBlazor.MudChip<string>>(this, (MudBlazor.MudChip<string> chip) => { }));
            builder.AddAttribute(65, "CloseIcon", ExpandIcon);
            builder.AddAttribute(66, "Size", MudBlazor.Size.Small);
            // A null code counts as not No, so the chip keeps the default colour and shows empty
            // text.
            var isNoCode = Modifier.ModifierCode != null && Modifier.ModifierCode.Type == ModifierCodeViewType.No;
            builder.AddAttribute(67, "Color", isNoCode ? MudBlazor.Color.Error : MudBlazor.Color.Default);
            builder.AddAttribute(68, "ChildContent", (RenderFragment)(chipBuilder =>
            {
                chipBuilder.OpenElement(69, "span");
                chipBuilder.AddContent(70, Modifier.ModifierCode?.Code);
                chipBuilder.CloseElement();
            }));
            builder.CloseComponent();
        }

        private void RenderModifierCodeChip(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudBlazor.MudChip<string>>(82);
            builder.AddAttribute(83, "Size", MudBlazor.Size.Small);
            builder.AddAttribute(84, "Color", MudBlazor.Color.Default);
            builder.AddAttribute(85, "OnClose", EventCallback.Factory.Create<MudBlazor.MudChip<string>>(this, (MudBlazor.MudChip<string> chip) => { }));
            builder.AddAttribute(86, "CloseIcon", ExpandIcon);
            builder.AddAttribute(87, "ChildContent", (RenderFragment)(chipBuilder =>
            {
                // With no code chosen, a "+" stands in as the menu trigger.
                if (Modifier.ModifierCode == null)
                {
                    chipBuilder.AddMarkupContent(88, "<span>+</span>");
                }
                else
                {
                    chipBuilder.OpenElement(89, "span");
                    chipBuilder.AddContent(90, Modifier.ModifierCode.Code);
                    chipBuilder.CloseElement();
                }
            }));
            builder.CloseComponent();
        }

        private void RenderModifierCodeItems(RenderTreeBuilder builder)
        {
            // One menu item per code in the group. Each lambda captures its own modCode, because
            // foreach gives every iteration a fresh variable, so clicking an item stores that
            // item's code. The same sequence numbers repeat on every pass of the loop, as the
            // Blazor diffing requires.
            foreach (var modCode in ModifierGroup.ModifierCodes)
            {
                builder.OpenComponent<MudBlazor.MudMenuItem>(92);
                builder.AddAttribute(93, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ModifierCode(modCode)));
                builder.AddAttribute(94, "ChildContent", (RenderFragment)(itemBuilder => itemBuilder.AddContent(95, modCode.Code)));
                builder.CloseComponent();
            }
        }

        private void RenderPrice(RenderTreeBuilder builder)
        {
            // A price of zero or less shows no price at all.
            if (Modifier.Price > 0)
            {
                builder.OpenElement(112, "span");
                // Shows the line total in the current culture's currency format. For example, a
                // Price of 1.50 with a Quantity of 3 shows 4.50 in that format.
                builder.AddContent(113, (Modifier.Price * Modifier.Quantity).ToString("C"));
                builder.CloseElement();
            }
        }
    }
}
