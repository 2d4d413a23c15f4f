/*
 * A choice inside a modifier group whose selection state comes from its Modifiers list, not from a
 * flag: it counts as selected as soon as that list holds any entry. Quantities and prices are
 * summed from those entries, and the colors and icon are picked from whether the choice is an
 * ingredient, whether it is selected and whether any entry carries a No code. Nested
 * ModifierGroups let a choice hold further groups, which ClearModifiers resets recursively.
 */
using MudBlazor;

namespace Dorroza.Shell.Models.ModifyViews
{
    public class ModifierGroupItemView
    {
        public Guid ItemId { get; set; }

        public string Name { get; set; }

        public decimal Price { get; set; }

        public string PriceFormatted
        {
            get
            {
                if (Price % 1 == 0)
                    return Price.ToString("C0");
                else
                    return Price.ToString("C");
            }
        }

        public int Weight { get; set; }

        public bool HasModifierGroupsRequired { get; set; }

        public List<ModifierGroupView> ModifierGroups { get; set; } = new List<ModifierGroupView>();

        public bool HasModifierGroups { get; set; }

        public List<SelectedModifierView> Modifiers { get; set; } = new List<SelectedModifierView>();

        public bool Selected => Modifiers.Any();

        public int TotalQuantity => Modifiers.Sum(i => i.Quantity);

        /// <summary>
        /// Counts only this choice's own entries at Quantity times Price; nested groups are added
        /// by ModifierGroupView.Total. Entries of 2 × 0.50 and 1 × 1.00 give 2.00.
        /// </summary>
        public decimal TotalPrice => Modifiers.Sum(i => i.Quantity * i.Price);

        public bool Ingredient { get; set; }    

        public bool ShowPrice
        {
            get
            {
                if (Ingredient)
                    return false;
                if (Price == 0)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// An ingredient with any No-coded entry shows as Error; an entry with a null ModifierCode
        /// never matches No. Color, CheckIconColor and Icon repeat this test, so they must change
        /// together.
        /// </summary>
        public Color Color
        {
            get
            {
                if (Ingredient && Selected && Modifiers.Any(i => i.ModifierCode?.Type == ModifierCodeViewType.No))
                    return Color.Error;
                if (Selected)
                    return Color.Primary;
                return Color.Dark;
            }
        }

        public Color IconColor
        {
            get
            {
                if (Selected)
                    return Color;
                return Color.Transparent;
            }
        }

        /// <summary>
        /// Unlike IconColor, an unselected ingredient still gets Primary, so its check shows before
        /// anything is chosen.
        /// </summary>
        public Color CheckIconColor
        {
            get
            {
                if (Ingredient && Selected && Modifiers.Any(i => i.ModifierCode?.Type == ModifierCodeViewType.No))
                    return Color.Error;
                if (Ingredient && !Selected)
                    return Color.Primary;
                if (Selected)
                    return Color.Primary;
                return Color.Transparent;
            }
        }

        public string Icon
        {
            get
            {
                if (Ingredient && Selected && Modifiers.Any(i => i.ModifierCode?.Type == ModifierCodeViewType.No))
                    return "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.47 2 2 6.47 2 12s4.47 10 10 10 10-4.47 10-10S17.53 2 12 2zm5 13.59L15.59 17 12 13.41 8.41 17 7 15.59 10.59 12 7 8.41 8.41 7 12 10.59 15.59 7 17 8.41 13.41 12 17 15.59z\"/>";

                if (Ingredient && !Selected)
                    return Dorroza.Shell.Views.Icons.Checkmark;

                // A total quantity over 1 picks the multiple-check icon: two entries of quantity 1
                // give 2. A lone entry of quantity 0 still counts as selected and shows the single
                // check.
                if (Selected)
                {
                    if (TotalQuantity > 1)
                        return Dorroza.Shell.Views.Icons.CheckmarkMultiple;
                    else
                        return Dorroza.Shell.Views.Icons.Checkmark;
                }

                return "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 13h-6v6h-2v-6H5v-2h6V5h2v6h6v2z\"/>";
            }
        }

        public void ClearModifiers()
        {
            Modifiers.Clear();
            ModifierGroups.ForEach(i => i.Items.ForEach(i => i.ClearModifiers()));
        }
    }
}
