/*
 * Splits a total across items at penny precision, and rounds amounts by a chosen method. Allocate
 * truncates each item's precise share to two places. It then hands out the leftover pennies one
 * per item, favouring the items that lost the most to truncation, and writes every amount back
 * through the caller's setter. Round scales the value so the target digit becomes the units digit,
 * rounds there, and scales back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorroza.Settings;

namespace Dorroza.Ordering.State
{
    public static class MoneyHelper
    {
        /// <summary>
        /// Pairs an item with its working amount and the fraction that truncation cut off; that
        /// fraction decides who receives leftover pennies.
        /// </summary>
        private class ItemAmount<T>
        {
            internal decimal Amount { get; set; }
            internal T Item { get; }
            internal decimal Remainder { get; }

            internal ItemAmount(T item, decimal amount, decimal remainder)
            {
                Item = item;
                Amount = amount;
                Remainder = remainder;
            }
        }
        
        
        
        
        public static void Allocate<T>(IEnumerable<T> items, decimal totalAmount, Func<T, decimal> getItemAmountFunc,
            Action<T, decimal> setItemAmountAction, bool applyTaxRoundingFix = false, Func<T, decimal>? getItemSortValueFunc = null)
        {
            var itemAmounts = new List<ItemAmount<T>>();

            // Starts at the total and ends as the gap between the total and the sum of truncated
            // amounts. For example, a total of 10.00 over three shares of 3.3333 leaves 0.01.
            var nearestPenny = totalAmount;
            foreach (var item in items)
            {
                var preciseAmount = getItemAmountFunc(item);
                var amount = MathHelper.Truncate(preciseAmount, 2);
                nearestPenny -= amount;
                var remainder = preciseAmount - amount;
                var itemAmount = new ItemAmount<T>(item, amount, remainder);

                itemAmounts.Add(itemAmount);
            }

            // No adjustment is made when the truncated amounts already sum to the total.
            if (nearestPenny != decimal.Zero)
            {
                IEnumerable<ItemAmount<T>> sortedItemAmounts;

                if (applyTaxRoundingFix)
                {
                    // With the fix, items truncated to zero that still have a remainder are served
                    // first, so a tiny nonzero share gets a penny instead of vanishing. The rest
                    // follow by largest remainder, then by the optional sort value.
                    var zeroRemainder = itemAmounts.Where(i => i.Amount == decimal.Zero && i.Remainder > decimal.Zero);
                    var sortedByRemainder = itemAmounts.Where(i => !(i.Amount == decimal.Zero && i.Remainder > decimal.Zero))
                        .OrderByDescending(r => r.Remainder);

                    if (getItemSortValueFunc != null)
                    {
                        sortedByRemainder = sortedByRemainder
                            .ThenByDescending(i => getItemSortValueFunc(i.Item));
                    }

                    sortedItemAmounts = zeroRemainder.Union(sortedByRemainder);
                }
                else
                {
                    // OrderByDescending is stable, so items with equal remainders keep their input
                    // order.
                    sortedItemAmounts = itemAmounts.OrderByDescending(r => r.Remainder);
                }
                
                // Each item moves by at most one penny; if more pennies are left over than there
                // are items, the remaining gap is left unallocated.
                var enumerator = sortedItemAmounts.GetEnumerator();


                do
                {
                    if (!enumerator.MoveNext())
                    {
                        break;
                    }
                    
                    // A positive gap means the items fall short, so a penny is added. A negative
                    // gap, where the shares sum above the total, takes a penny away.
                    if(nearestPenny > decimal.Zero)
                    {
                        enumerator.Current.Amount += 0.01M;
                        nearestPenny -= 0.01M;
                    }
                    else
                    {
                        enumerator.Current.Amount -= 0.01M;
                        nearestPenny += 0.01M;
                    }
                }
                while (nearestPenny != decimal.Zero);
            }
            
            // Every item is written back, including those that received no penny.
            foreach (var item in itemAmounts)
            {
                setItemAmountAction(item.Item, item.Amount);
            }
        }

        public static decimal Round(decimal value,
            RoundingMethod method = RoundingMethod.Nearest,
            int scale = 2)
        {
            // The size of one unit at the target scale, for example 0.01 for scale 2.
            var decimalCount = decimal.One / (decimal)Math.Pow(10, scale);

            var wholeNumbers = value / decimalCount;

            // Up rounds away from zero, Down rounds toward zero, and Nearest takes halves away
            // from zero. For example, -1.231 gives -1.24 with Up and -1.23 with Down, and 2.345
            // gives 2.35 with Nearest; any other method throws.
            decimal result = method switch
            {
                RoundingMethod.Up => wholeNumbers >= 0
                    ? decimal.Ceiling(wholeNumbers) * decimalCount
                    : decimal.Floor(wholeNumbers) * decimalCount,
                RoundingMethod.Nearest => decimal.Round(wholeNumbers, MidpointRounding.AwayFromZero) * decimalCount,
                RoundingMethod.Down => wholeNumbers >= 0
                    ? decimal.Floor(wholeNumbers) * decimalCount
                    : decimal.Ceiling(wholeNumbers) * decimalCount,
                _ => throw new NotSupportedException()
            };

            return result;
        }
    }
}
