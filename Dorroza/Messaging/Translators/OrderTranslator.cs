/*
 * Converts in-memory orders and advance orders into the API order models. Site and brand come from
 * site info, channel and destination names from current settings, and status from the order's
 * timestamps. When production items are requested, make and expo items for the order are read from
 * state once, grouped by order item id, and handed down the recursive item and modifier
 * translation. Each item and modifier then picks its own list by id. Advance orders follow a
 * simpler path into new-order items with no production data.
 */
using System.Collections.Generic;
using System.Linq;
using Dorroza.Api.Order;
using Dorroza.Settings;
using Dorroza.SiteInfo;
using Dorroza.State;
using Dorroza.State.AdvanceOrders.Site;
using AdvanceOrder = Dorroza.Api.Order.AdvanceOrder;
using Order = Dorroza.Api.Order.Order;
using OrderItem = Dorroza.Api.Order.OrderItem;

namespace Dorroza.Messaging.Translators
{
    internal class OrderTranslator : IOrderTranslator
    {
        private readonly ISettingsService _settingsService;
        private readonly ISiteInfoService _siteInfoService;
        /// <summary>
        /// Read only when production items are requested.
        /// </summary>
        private readonly IState _state;

        public OrderTranslator(ISettingsService settingsService, ISiteInfoService siteInfoService, IState state)
        {
            _settingsService = settingsService;
            _siteInfoService = siteInfoService;
            _state = state;
        }

        /// <summary>
        /// Leaves production items out, so no make or expo items are read from state.
        /// </summary>
        public Order Translate(IOrder stateOrder)
        {
            return Translate(stateOrder, false);
        }

        public Order Translate(IOrder stateOrder, bool includeProductionItems)
        {
            // Site info is fetched on each call and supplies Site and Brand.
            var siteInfo = _siteInfoService.GetSiteInfo();
            // Built once and shared by the whole item tree. When it is null, every ProductionItems
            // field stays null rather than empty.
            var productionItemsByOrderItem = includeProductionItems ? GetProductionItemsByOrderItem(stateOrder) : null;
            // Most fields copy across as they are. ReceivedTime comes from Created and UpdatedTime
            // from ChangedTime, channel and destination names come from current settings where
            // possible, and Status is derived from the timestamps.
            return new Order
            {
                Application = stateOrder.Application,
                Brand = siteInfo.BrandId,
                CanceledTime = stateOrder.CanceledTime,
                ChannelName = ResolveChannel(stateOrder),
                ChannelNumber = stateOrder.ChannelNumber,
                DestinationName = ResolveDestination(stateOrder),
                DestinationNumber = stateOrder.DestinationNumber,
                EarlyThreshold = stateOrder.EarlyThreshold,
                Employee = stateOrder.Employee,
                ExpectedFinishTime = stateOrder.ExpectedFinishTime,
                ExtendedData = stateOrder.ExtendedData.ToDictionary(),
                FinishedTime = stateOrder.FinishedTime,
                FulfilledTime = stateOrder.FulfilledTime,
                Id = stateOrder.Id,
                InitialExpectedFinishTime = stateOrder.InitialExpectedFinishTime,
                Items = stateOrder.Items.Select(i => TranslateItem(i, productionItemsByOrderItem)).ToArray(),
                LateThreshold = stateOrder.LateThreshold,
                Name = stateOrder.Name,
                Phone = stateOrder.Phone,
                Priority = stateOrder.Priority,
                ReadyTime = stateOrder.ReadyTime,
                ReceivedTime = stateOrder.Created,
                RequestedFinishTime = stateOrder.RequestedFinishTime,
                SendGuestNotifications = stateOrder.SendGuestNotifications,
                Site = siteInfo.SiteId,
                SourceChannelId = stateOrder.SourceChannelId,
                SourceChannelName = stateOrder.SourceChannelName,
                SourceDeviceId = stateOrder.SourceDeviceId,
                SourceId = stateOrder.SourceId,
                StartedTime = stateOrder.StartedTime,
                Status = GetStatus(stateOrder),
                Table = stateOrder.Table,
                TargetThreshold = stateOrder.TargetThreshold,
                UpdatedTime = stateOrder.ChangedTime
            };
        }

        /// <summary>
        /// Unlike the order overload, Brand is not set and no channel, destination or production
        /// data are carried. Items become new-order items, and the state status is mapped through
        /// the enum switch below.
        /// </summary>
        public AdvanceOrder Translate(Dorroza.Ordering.AdvanceOrders.AdvanceOrder advanceOrder)
        {
            var siteInfo = _siteInfoService.GetSiteInfo();

            return new AdvanceOrder
            {
                Application = advanceOrder.Application,
                CanceledTime = advanceOrder.CanceledTime,
                Employee = advanceOrder.Employee,
                ExtendedData = advanceOrder.ExtendedData.ToDictionary(),
                Id = advanceOrder.Id,
                IntegrationOrderId = advanceOrder.IntegrationOrderId,
                Items = advanceOrder
                    .Items
                    .Select(TranslateItem)
                    .ToList(),
                Name = advanceOrder.Name,
                Phone = advanceOrder.Phone,
                QueuedTime = advanceOrder.QueuedTime,
                ReceivedTime = advanceOrder.ReceivedTime,
                RequestedTime = advanceOrder.RequestedTime,
                SendGuestNotifications = advanceOrder.SendGuestNotifications,
                Site = siteInfo.SiteId,
                SourceChannelId = advanceOrder.SourceChannelId,
                SourceChannelName = advanceOrder.SourceChannelName,
                SourceDeviceId = advanceOrder.SourceDeviceId,
                SourceId = advanceOrder.SourceId,
                Status = GetStatus(advanceOrder.Status),
                Table = advanceOrder.Table
            };
        }

        /// <summary>
        /// The first timestamp found wins, in the order canceled, finished, ready, started. An
        /// order with StartedTime, ReadyTime and FinishedTime set reports Finished, and one that is
        /// also canceled reports Canceled. With none set, the order is Received.
        /// </summary>
        private static OrderStatus GetStatus(IOrder stateOrder)
        {
            if (stateOrder.CanceledTime != null)
                return OrderStatus.Canceled;

            if (stateOrder.FinishedTime != null)
                return OrderStatus.Finished;

            if (stateOrder.ReadyTime != null)
                return OrderStatus.Ready;

            if (stateOrder.StartedTime != null)
                return OrderStatus.Started;

            return OrderStatus.Received;
        }

        /// <summary>
        /// Any value other than Canceled or Queued, including Internal and ones added later, maps
        /// to Received.
        /// </summary>
        private static AdvanceOrderStatus GetStatus(Dorroza.State.AdvanceOrders.AdvanceOrderStatus status)
        {
            switch (status)
            {
                case Dorroza.State.AdvanceOrders.AdvanceOrderStatus.Canceled:
                    return AdvanceOrderStatus.Canceled;

                case Dorroza.State.AdvanceOrders.AdvanceOrderStatus.Received:
                    return AdvanceOrderStatus.Received;

                case Dorroza.State.AdvanceOrders.AdvanceOrderStatus.Queued:
                    return AdvanceOrderStatus.Queued;

                default:
                    return AdvanceOrderStatus.Received;
            }
        }

        /// <summary>
        /// Prefers the channel name from current settings for the order's channel number. It falls
        /// back to the name stored on the order when there is no number or settings return nothing
        /// for it.
        /// </summary>
        private string ResolveChannel(IOrder order)
        {
            if (order.ChannelNumber != null)
            {
                var channel = _settingsService.GetOrderingChannel(order.ChannelNumber.Value, true);

                if (channel != null)
                    return channel.Name;
            }

            return order.ChannelName;
        }

        /// <summary>
        /// Same lookup as ResolveChannel, applied to the destination number and name.
        /// </summary>
        private string ResolveDestination(IOrder order)
        {
            if (order.DestinationNumber != null)
            {
                var destination = _settingsService.GetDestination(order.DestinationNumber.Value, true);

                if (destination != null)
                    return destination.Name;
            }

            return order.DestinationName;
        }

        /// <summary>
        /// Production items are looked up by this item's Id. Modifiers are translated recursively,
        /// and each looks up its own Id, so a make or expo item tied to a modifier's id lands on
        /// that modifier rather than on the parent item.
        /// </summary>
        private OrderItem TranslateItem(IOrderItem stateItem, Dictionary<System.Guid, System.Collections.Generic.List<ProductionItemDetails>>? productionItemsByOrderItem)
        {
            return new OrderItem
            {
                Id = stateItem.Id,
                Ignored = stateItem.Ignored,
                Item = stateItem.Item,
                Modifiers = TranslateModifiers(stateItem.Modifiers, productionItemsByOrderItem),
                Name = stateItem.Name,
                Price = stateItem.Price,
                ProductionItems = GetProductionItemsForOrderItem(stateItem.Id, productionItemsByOrderItem),
                Quantity = stateItem.Quantity,
                SourceGroupId = stateItem.SourceGroupId,
                SourceId = stateItem.SourceId,
                WorkflowMatched = stateItem.WorkflowMatched,
                WorkflowNumber = stateItem.WorkflowNumber,
                Guest = stateItem.Guest,
                Notes = stateItem.Notes
            };
        }

        /// <summary>
        /// New-order items carry no Id, Item or workflow fields; their modifiers are translated
        /// recursively.
        /// </summary>
        private NewOrderItem TranslateItem(AdvanceOrderItem siteItem)
        {
            return new NewOrderItem
            {
                Guest = siteItem.Guest,
                Ignore = siteItem.Ignore,
                Modifiers = TranslateModifiers(siteItem.Modifiers),
                Name = siteItem.Name,
                Notes = siteItem.Notes,
                Price = siteItem.Price,
                Quantity = siteItem.Quantity,
                SourceGroupId = siteItem.SourceGroupId,
                SourceId = siteItem.SourceId
            };
        }

        private OrderItemModifier TranslateModifier(IOrderItem stateModifier, Dictionary<System.Guid, System.Collections.Generic.List<ProductionItemDetails>>? productionItemsByOrderItem)
        {
            return new OrderItemModifier
            {
                Id = stateModifier.Id,
                Item = stateModifier.Item,
                Modifiers = TranslateModifiers(stateModifier.Modifiers, productionItemsByOrderItem),
                Name = stateModifier.Name,
                Price = stateModifier.Price,
                ProductionItems = GetProductionItemsForOrderItem(stateModifier.Id, productionItemsByOrderItem),
                Quantity = stateModifier.Quantity,
                SourceGroupId = stateModifier.SourceGroupId,
                SourceId = stateModifier.SourceId,
                WorkflowMatched = stateModifier.WorkflowMatched,
                WorkflowNumber = stateModifier.WorkflowNumber
            };
        }

        /// <summary>
        /// An empty modifier list becomes null rather than an empty array, so leaf items and
        /// modifiers have null Modifiers. The list itself must not be null.
        /// </summary>
        private OrderItemModifier[]? TranslateModifiers(IReadOnlyList<IOrderItem> stateModifiers, Dictionary<System.Guid, System.Collections.Generic.List<ProductionItemDetails>>? productionItemsByOrderItem)
        {
            return stateModifiers.Count == 0
                ? null
                : stateModifiers.Select(m => TranslateModifier(m, productionItemsByOrderItem)).ToArray();
        }

        /// <summary>
        /// Both null and empty give null. For null, "null == 0" is false, so the second branch runs
        /// and the null-conditional Select yields null. For an empty list, Count == 0 is true.
        /// Nested modifiers recurse the same way.
        /// </summary>
        private static List<NewOrderItemModifier>? TranslateModifiers(List<AdvanceOrderItemModifier>? siteModifiers)
        {
            return siteModifiers?.Count == 0
                ? null
                : siteModifiers?
                    .Select(modifier => new NewOrderItemModifier
                    {
                        Modifiers = TranslateModifiers(modifier.Modifiers),
                        Name = modifier.Name,
                        Price = modifier.Price,
                        Quantity = modifier.Quantity,
                        SourceGroupId = modifier.SourceGroupId,
                        SourceId = modifier.SourceId
                    })
                    .ToList();
        }

        /// <summary>
        /// Groups the order's make and expo items under the id of the order item or modifier they
        /// belong to. Ids with no production entries are absent from the result, so lookups for
        /// them give null.
        /// </summary>
        private Dictionary<System.Guid, System.Collections.Generic.List<ProductionItemDetails>> GetProductionItemsByOrderItem(IOrder stateOrder)
        {
            var result = new Dictionary<System.Guid, System.Collections.Generic.List<ProductionItemDetails>>();

            _state.IterateMakeItems(
                makeItem => makeItem.Order == stateOrder.Id,
                makeItem => makeItem.Station,
                makeItem =>
                {
                    // The key can be a modifier's id as well as a top-level item's, because
                    // TranslateModifier looks up by its own Id.
                    var orderItemId = makeItem.OrderItem.Id;
                    var translated = TranslateMakeItem(makeItem);

                    // A list is created the first time an id is seen and then reused for later
                    // entries with the same id.
                    if (!result.TryGetValue(orderItemId, out var list))
                    {
                        list = new System.Collections.Generic.List<ProductionItemDetails>();
                        result[orderItemId] = list;
                    }

                    list.Add(translated);
                });

            // Expo items are collected second, so in each list the make entries come before the
            // expo entries.
            _state.IterateExpoItems(
                expoItem => expoItem.Order == stateOrder.Id,
                expoItem => expoItem.Station,
                expoItem =>
                {
                    var orderItemId = expoItem.OrderItem.Id;
                    var translated = TranslateExpoItem(expoItem);

                    if (!result.TryGetValue(orderItemId, out var list))
                    {
                        list = new System.Collections.Generic.List<ProductionItemDetails>();
                        result[orderItemId] = list;
                    }

                    list.Add(translated);
                });

            return result;
        }

        /// <summary>
        /// Returns a new array copied from the grouped list. Both "not requested" and "no entries
        /// for this id" give null.
        /// </summary>
        private static ProductionItemDetails[]? GetProductionItemsForOrderItem(System.Guid orderItemId, Dictionary<System.Guid, System.Collections.Generic.List<ProductionItemDetails>>? productionItemsByOrderItem)
        {
            if (productionItemsByOrderItem == null)
                return null;

            return productionItemsByOrderItem.TryGetValue(orderItemId, out var productionItems)
                ? productionItems.ToArray()
                : null;
        }

        /// <summary>
        /// The station name is also used as StepName, while StepNumber keeps the item's step. An
        /// unknown station gives an empty name, and a null SyncTime becomes the default value of
        /// its type. Make entries carry RecalledTime but no expo fields.
        /// </summary>
        private ProductionItemDetails TranslateMakeItem(IMakeItem makeItem)
        {
            var stationName = _settingsService.GetStation(makeItem.Station, true)?.Name ?? string.Empty;

            return new ProductionItemDetails
            {
                CanceledTime = makeItem.CanceledTime,
                Duration = makeItem.Duration,
                FinishedTime = makeItem.FinishedTime,
                Quantity = makeItem.Quantity,
                RecalledTime = makeItem.RecalledTime,
                ReleasedTime = makeItem.ReleasedTime,
                StartedTime = makeItem.StartedTime,
                StationName = stationName,
                StationNumber = makeItem.Station,
                Status = TranslateStatus(makeItem.Status),
                StepName = stationName,
                StepNumber = makeItem.Step,
                SyncTime = makeItem.SyncTime ?? default,
                Type = ProductionItemType.Make
            };
        }

        /// <summary>
        /// Built like TranslateMakeItem, but it adds ExpoOnly, MakeFinishedTime and the translated
        /// make status, and has no RecalledTime.
        /// </summary>
        private ProductionItemDetails TranslateExpoItem(IExpoItem expoItem)
        {
            var stationName = _settingsService.GetStation(expoItem.Station, true)?.Name ?? string.Empty;

            return new ProductionItemDetails
            {
                CanceledTime = expoItem.CanceledTime,
                Duration = expoItem.Duration,
                ExpoOnly = expoItem.IsExpoOnly,
                FinishedTime = expoItem.FinishedTime,
                MakeFinishedTime = expoItem.MakeFinishedTime,
                MakeStatus = TranslateStatus(expoItem.MakeStatus),
                Quantity = expoItem.Quantity,
                ReleasedTime = expoItem.ReleasedTime,
                StationName = stationName,
                StationNumber = expoItem.Station,
                Status = TranslateStatus(expoItem.Status),
                StepName = stationName,
                StepNumber = expoItem.Step,
                SyncTime = expoItem.SyncTime ?? default,
                Type = ProductionItemType.Expo
            };
        }

        /// <summary>
        /// Status values other than Pending, InProgress and Finished collapse to Backlog.
        /// </summary>
        private static ProductionItemStatus TranslateStatus(Status status)
        {
            // Pending is also mapped to Backlog, so a Backlog result cannot be told apart from the
            // other collapsed values.
            switch (status)
            {
                case Status.Pending:
                    return ProductionItemStatus.Backlog;

                case Status.InProgress:
                    return ProductionItemStatus.InProgress;

                case Status.Finished:
                    return ProductionItemStatus.Finished;

                default:
                    return ProductionItemStatus.Backlog;
            }
        }
    }
}
