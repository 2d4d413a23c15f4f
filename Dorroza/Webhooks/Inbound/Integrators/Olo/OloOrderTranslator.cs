using Dorroza.Api.Order;
using Dorroza.Logging;
using Microsoft.Extensions.Logging;

namespace Dorroza.Webhooks.Inbound.Integrators.Olo;

internal class OloOrderTranslator : IOloOrderTranslator
{
    private readonly ILogger _logger;

    public OloOrderTranslator(ILogger<OloParser> logger)
    {
        _logger = logger;
    }

    public NewOrderInternal Translate(OloOrder oloOrder, out string? site)
    {
        site = oloOrder.StoreNumber;

        DateTime? localRequestedTime = GetRequestedTime(oloOrder);
        var order = new NewOrderInternal
                    {
                        SourceChannelName = GetChannel(oloOrder.OrderingProvider, oloOrder.DeliveryMethod),
                        Employee = null,
                        ExtendedData = oloOrder.CustomFields?.ToDictionary(cf => cf.Key, cf => cf.Value) ?? [],
                        IntegrationOrderId = oloOrder.Id.ToString(),
                        Items = oloOrder.Items!.Select(Translate).ToList(),
                        Name = GetName(oloOrder.Customer!),
                        Phone = oloOrder.Customer!.ContactNumber,
                        RequestedTime = GetTime(localRequestedTime, oloOrder),
                        SendGuestNotifications = true,
                        SourceChannelId = oloOrder.OrderingProvider?.Slug,
                        SourceDeviceId = null,
                        SourceId = oloOrder.OrderId.ToString(),
                        Table = null
                    };

        return order;
    }

    private static string GetChannel(OloOrderingProvider? oloOrderingProvider, OloDeliveryMethod deliveryMethod)
    {
        string method = deliveryMethod switch
                        {
                            OloDeliveryMethod.Pickup => "Pickup",
                            OloDeliveryMethod.Delivery => "Delivery",
                            OloDeliveryMethod.Dispatch => "Dispatch",
                            OloDeliveryMethod.Curbside => "Curbside",
                            OloDeliveryMethod.DriveThru => "Drive Thru",
                            OloDeliveryMethod.DineIn => "Dine In",
                            _ => "Unspecified"
                        };

        if (oloOrderingProvider is not null && !string.IsNullOrEmpty(oloOrderingProvider.Name))
            method = $"{oloOrderingProvider.Name}:{method}";

        return method;
    }

    private static string? GetName(OloOrderCustomer customer)
    {
        if (string.IsNullOrEmpty(customer.LastName))
            return customer.FirstName;

        if (string.IsNullOrEmpty(customer.FirstName))
            return customer.LastName;

        return $"{customer.FirstName} {customer.LastName}";
    }

    private static DateTime? GetRequestedTime(OloOrder oloOrder)
    {
        DateTime? time = oloOrder.TimeWanted != null
            ? oloOrder.TimeReady
            : null;

        return time;
    }

    private DateTimeOffset? GetTime(DateTime? time, OloOrder oloOrder)
    {
        if (time == null)
            return null;

        TimeSpan utcOffset = GetUtcOffset(oloOrder, time.Value);
        return new DateTimeOffset(time.Value, utcOffset);
    }

    private TimeSpan GetUtcOffset(OloOrder oloOrder, DateTime localTime)
    {
        if (!string.IsNullOrWhiteSpace(oloOrder.StoreTimeZone))
        {
            try
            {
                TimeZoneInfo timeZone = TimeZoneInfo.FindSystemTimeZoneById(oloOrder.StoreTimeZone);
                DateTime unspecifiedLocalTime = DateTime.SpecifyKind(localTime, DateTimeKind.Unspecified);
                return timeZone.GetUtcOffset(unspecifiedLocalTime);
            }
            catch (Exception ex) when (ex is TimeZoneNotFoundException or InvalidTimeZoneException)
            {
                _logger.LogAndReportError(
                    ex,
                    "Olo sent an invalid IANA store time zone {StoreTimeZone}. Falling back to storeUtcOffset {StoreUtcOffset}.",
                    oloOrder.StoreTimeZone,
                    oloOrder.StoreUtcOffset);
            }
        }

        return TimeSpan.FromHours(oloOrder.StoreUtcOffset);
    }

    private static NewOrderItem Translate(OloOrderProduct product) =>
        new()
        {
            Guest = product.RecipientName,
            Ignore = false,
            Modifiers = product.Modifiers!.Select(Translate).ToList(),
            Name = product.Description,
            Notes = product.SpecialInstructions,
            Price = product.SellingPrice,
            Quantity = product.Quantity,
            SourceGroupId = null,
            SourceId = product.ProductId.ToString()
        };

    private static NewOrderItemModifier Translate(OloOrderProductModifier modifier) =>
        new()
        {
            Modifiers = modifier.Modifiers?.Select(Translate).ToList(),
            Name = modifier.Description,
            Price = modifier.SellingPrice,
            Quantity = modifier.ModifierQuantity,
            SourceGroupId = null,
            SourceId = modifier.ModifierId.ToString()
        };
}
