/*
 * Decides whether an automatically applied surcharge fits an order, and how many times it is
 * charged. IsAutoAppliedSurchargeValidForOrder runs the date, weekday and time checks, then the
 * optional destination and item limits, and returns false at the first test that fails. The three
 * public checks can also be called on their own. GetOrderSurchargeCount gives the charge count
 * and, for per-item methods, the IDs of the order lines that draw the charge, collected by a
 * recursive walk over items and their modifiers. The destination and line walks skip deleted and
 * voided items.
 */
using Dorroza.Ordering.State;
using Dorroza.Shell.Services.Settings;
using Dorroza.Shell.Services.UI;
using SurchargeMethod = Dorroza.Settings.SurchargeMethod;
using Dorroza.Shell.TemporarySettings;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorroza.Shell.Services.Surcharge
{
    public class SurchargeService : ISurchargeService
    {
        private readonly IOrderingState _orderingState;
        private readonly IOrderingUIState _orderingUIState;
        private readonly ISettingsService _settingsService;

        public SurchargeService(ISettingsService settingsService,
            IOrderingState orderingState,
            IOrderingUIState orderingUIState)
        {
            _orderingState = orderingState;
            _orderingUIState = orderingUIState;
            _settingsService = settingsService;
        }

        /// <summary>
        /// The date and weekday are taken from the business date, but the time comes from the
        /// order's creation time. Each limit passes when at least one destination or item matches,
        /// not all of them.
        /// </summary>
        public bool IsAutoAppliedSurchargeValidForOrder(Dorroza.Shell.TemporarySettings.Surcharge surcharge, IOrder order, DateOnly businessDate, List<Dorroza.Settings.Site.Destination> destinations)
        {
            if (!IsDateValid(surcharge, businessDate)) return false;

            if (!IsDayValid(surcharge, businessDate)) return false;

            if (!IsTimeValid(surcharge, TimeOnly.FromDateTime(order.CreatedTime.DateTime))) return false;

            if (surcharge.LimitDestinations)
            {
                // Only destinations that appear in the supplied list are considered, so an item
                // whose destination is not in that list cannot satisfy the limit.
                List<Guid> destinationIds = GetOrderDestinationIds(order, destinations);

                bool containsDestination = false;
                foreach (var destinationId in destinationIds)
                {
                    if (surcharge.ValidDestinationIds.Contains(destinationId))
                    {
                        containsDestination = true;
                        break;
                    }
                }

                if (!containsDestination) return false;
            }

            if (surcharge.LimitItems)
            {
                // The exclude flags are inverted here because GetItemIds takes include flags for
                // modifiers and zero-priced items.
                var itemIds = order.GetItemIds(!surcharge.ExcludeModifiers, !surcharge.ExcludeZeroPricedItems);

                bool containsItem = false;
                foreach (var itemId in itemIds)
                {
                    if (surcharge.IsItemIdValid(itemId))
                    {
                        containsItem = true;
                        break;
                    }
                }

                if (!containsItem) return false;
            }

            return true;
        }
        
        /// <summary>
        /// Both bounds are inclusive, so the start and end dates themselves pass.
        /// </summary>
        public bool IsDateValid(Dorroza.Shell.TemporarySettings.Surcharge surcharge, DateOnly date)
        {
            if (!surcharge.EnforceDateRanges) return true;

            if (date < surcharge.StartDate || date > surcharge.EndDate) return false;

            return true;
        }

        /// <summary>
        /// Every DayOfWeek value has a case, so with EnforceDays set the result is the matching
        /// weekday flag on the surcharge.
        /// </summary>
        public bool IsDayValid(Dorroza.Shell.TemporarySettings.Surcharge surcharge, DateOnly date)
        {
            if (!surcharge.EnforceDays)
                return true;

            bool isValidDay = false;

            switch (date.DayOfWeek)
            {
                case DayOfWeek.Sunday:
                    isValidDay = surcharge.Sunday;
                    break;
                case DayOfWeek.Monday:
                    isValidDay = surcharge.Monday;
                    break;
                case DayOfWeek.Tuesday:
                    isValidDay = surcharge.Tuesday;
                    break;
                case DayOfWeek.Wednesday:
                    isValidDay = surcharge.Wednesday;
                    break;
                case DayOfWeek.Thursday:
                    isValidDay = surcharge.Thursday;
                    break;
                case DayOfWeek.Friday:
                    isValidDay = surcharge.Friday;
                    break;
                case DayOfWeek.Saturday:
                    isValidDay = surcharge.Saturday;
                    break;
            }

            return isValidDay;
        }

        /// <summary>
        /// The range is compared within one day and is inclusive: with StartTime 11:00 and EndTime
        /// 14:00, 14:00 passes and 14:01 fails. A start later than the end matches no time.
        /// </summary>
        public bool IsTimeValid(Dorroza.Shell.TemporarySettings.Surcharge surcharge, TimeOnly time)
        {
            if (!surcharge.EnforceTimeRanges) return true;

            if (time < surcharge.StartTime || time > surcharge.EndTime) return false;

            return true;
        }

        #region Counting

        /// <summary>
        /// Returns each destination ID once, in order of first appearance among the live items.
        /// </summary>
        private static List<Guid> GetOrderDestinationIds(IOrder order, List<Dorroza.Settings.Site.Destination> destinations)
        {
            var destinationIds = new List<Guid>();

            foreach (IOrderItem orderItem in order.Items)
            {
                if (orderItem.IsDeleted || orderItem.IsVoided) continue;

                Dorroza.Settings.Site.Destination orderItemDestination = destinations.FirstOrDefault(i => i.Id == orderItem.DestinationId);
                if (orderItemDestination != null)
                {
                    if (!destinationIds.Contains(orderItemDestination.Id))
                    {
                        destinationIds.Add(orderItemDestination.Id);
                    }
                }
            }

            return destinationIds;
        }

        /// <summary>
        /// Returns order-line IDs (entry Id), while the match is tested on the catalogue ItemId.
        /// Entries that are not IOrderItem are skipped.
        /// </summary>
        private static List<Guid> GetSurchargeOrderItemIds(Dorroza.Shell.TemporarySettings.Surcharge surcharge, IEnumerable<IOrderEntry> orderEntries)
        {
            List<Guid> surchargeItemIds = new List<Guid>();

            foreach (IOrderEntry orderEntry in orderEntries)
            {
                IOrderItem orderItem = orderEntry as IOrderItem;
                if (orderItem == null || orderItem.IsDeleted || orderItem.IsVoided) continue;

                // This check runs before the modifier walk, so when zero-priced items are
                // excluded, the modifiers of a zero-priced item are skipped with it.
                if (surcharge.ExcludeZeroPricedItems)
                {
                    if (orderEntry.GetTaxablePrice() == decimal.Zero) continue;
                }

                if (!surcharge.ExcludeModifiers)
                {
                    if (orderItem.Modifiers.Count > 0)
                    {
                        // Modifiers are added before their parent, so a matching modifier's ID
                        // comes before its item's ID in the list.
                        surchargeItemIds.AddRange(GetSurchargeOrderItemIds(surcharge, orderItem.Modifiers));
                    }
                }

                if (surcharge.IsItemIdValid(orderEntry.ItemId))
                {
                    surchargeItemIds.Add(orderEntry.Id);
                }
            }

            return surchargeItemIds;
        }

        /// <summary>
        /// Without item limits the surcharge applies once per order. With limits and a non-per-item
        /// method it also stays 1. For per-item methods the count is the number of matching lines,
        /// and orderItemIds is replaced by that list. Example: two matching items, one of which has
        /// one matching modifier (modifiers included), gives 3. No matches gives 0.
        /// </summary>
        public int GetOrderSurchargeCount(Dorroza.Shell.TemporarySettings.Surcharge surcharge, IOrder order, ref List<Guid> orderItemIds)
        {
            int surchargeCount = 1;

            if (!surcharge.LimitItems)
                return surchargeCount;

            if (surcharge.Method == SurchargeMethod.AmountPerItem ||
                surcharge.Method == SurchargeMethod.PercentagePerItem)
            {
                surchargeCount = 0;

                if (surcharge.LimitItems)
                {
                    orderItemIds = GetSurchargeOrderItemIds(surcharge, order.Items);
                    surchargeCount = orderItemIds.Count;
                }
                else
                {
                    foreach (var orderItem in order.Items)
                    {
                        if (orderItem.IsDeleted || orderItem.IsVoided)
                            continue;

                        surchargeCount++;
                        orderItemIds.Add(orderItem.Id);
                    }
                }
            }

            return surchargeCount;
        }

        #endregion
    }
}
