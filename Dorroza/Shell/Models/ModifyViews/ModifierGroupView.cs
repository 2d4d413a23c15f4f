/*
 * A modifier group with selection limits, where Min and Max are checked against a weighted count
 * of selected non-ingredient choices rather than the number of selections. Total sums prices down
 * through nested groups, and the button settings start with fixed default sizes.
 */
namespace Dorroza.Shell.Models.ModifyViews
{
    public class ModifierGroupView
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Prompt { get; set; }

        public int? Min { get; set; }

        public int? Max { get; set; }

        public int? Free { get; set; }

        public bool QuantityAllowed { get; set; }

        public List<ModifierGroupItemView> Items { get; set; } = new List<ModifierGroupItemView>();

        /// <summary>
        /// Adds each choice's nested group totals and its own entries at Quantity times Price; the
        /// choice's Price property itself is not added.
        /// </summary>
        public decimal Total => Items.Sum(i => i.ModifierGroups.Sum(c => c.Total) + i.Modifiers.Sum(e => e.Quantity * e.Price));

        public bool SelectionsAllowed
        {
            get
            {
                // Only a Max above 1 can block: with Max 3, choices of weight 2 and weight 1 each
                // selected once give 3, so no more selections; a Max of 1 or null never blocks.
                if (Max != null && Max > 1 && Max <= WeightedCount) // Item weights adjust max *NOT to be confused with selected quantities
                    return false;
                return true;
            }
        }

        public bool MaximumSatisfied
        {
            get
            {
                if (Max != null && Max <= WeightedCount) // Item weights adjust max *NOT to be confused with selected quantities
                    return true;
                return false;
            }
        }

        public bool MinimumSatisfied
        {
            get
            {
                // A null Min reports false, not satisfied.
                if (Min != null && Min <= WeightedCount) // Item weights adjust min *NOT to be confused with selected quantities
                    return true;
                return false;
            }
        }

        public int WeightedCount
        {
            get
            {
                var count = 0;
                foreach (var item in Items)
                {
                    if (item.Selected)
                    {
                        if (item.Ingredient)
                            continue;
                        count += item.Weight * item.TotalQuantity;
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// Counts each selected choice once, ingredients included, ignoring weight and quantity.
        /// </summary>
        public int SelectedCount
        {
            get
            {
                int count = 0;
                foreach (var item in Items)
                    if (item.Selected)
                        count++;
                return count;
            }
        }

        public int MaxButtonCount { get; set; } = 8;

        public int ModifierButtonHeight { get; set; } = 55;
        public int ModifierButtonWidth { get; set; } = 110;
        public int ModifierButtonFontSize { get; set; } = 14;

        public List<ModifierCodeView> ModifierCodes { get; set; } = new List<ModifierCodeView>();
    }
}
