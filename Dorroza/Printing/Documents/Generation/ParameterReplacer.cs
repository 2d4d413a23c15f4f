/*
 * Substitutes {Name} tokens in template text with values taken from the order, the current item
 * and modifier, settings lookups and the print count. Replace asks GetValue for each token name.
 * The helpers it calls return null when a value is absent or, in optional mode, not worth
 * printing, such as a zero price or a quantity of one. In optional mode, text in which no token
 * yielded a value becomes an empty string, which lets the generator drop the block or line.
 */
using Dorroza.PhoneNumber;
using Dorroza.Settings;
using Microsoft.Extensions.Logging;

namespace Dorroza.Printing.Documents.Generation;

internal class ParameterReplacer : IParameterReplacer
{
    private readonly PrintItem _item;
    private readonly ILogger _logger;
    private readonly PrintItem _modifier;
    private readonly bool _optional;
    private readonly PrintOrder _order;
    private readonly IPhoneNumberParser _phoneParser;
    private readonly int _printCount;
    private readonly int _printer;
    private readonly ISettingsService _settingsService;
    private readonly int _station;

    public ParameterReplacer(PrintOrder order, PrintItem item, PrintItem modifier, bool optional, int printer, int station, ISettingsService settingsService, IPhoneNumberParser phoneParser, ILogger logger, int printCount)
    {
        _item = item;
        _logger = logger;
        _modifier = modifier;
        _optional = optional;
        _order = order;
        _phoneParser = phoneParser;
        _printCount = printCount;
        _printer = printer;
        _settingsService = settingsService;
        _station = station;
    }

    public string Replace(string text, IEnumerable<string> replaceables)
    {
        // Example: optional text "x{ItemQuantity}" with quantity 1 gets null, so no token has a
        // value and the result is empty; without optional mode it becomes "x". Names are matched
        // case-sensitively, and an unknown name is put back as {Name}, which counts as a value.
        bool containsValue = false;
        foreach (var replaceable in replaceables)
        {
            // The doubled braces in the interpolated string produce the literal token, for example
            // {OrderId}.
            var oldValue = $"{{{replaceable}}}";
            var newValue = GetValue(replaceable) ?? string.Empty;
            if (newValue != string.Empty)
            {
                containsValue = true;
            }

            text = text.Replace(oldValue, newValue);
        }

        if (_optional && !containsValue)
        {
            return string.Empty;
        }

        return text;
    }

    private string GetChannel()
    {
        // Uses the name configured for the channel number, and falls back to the name carried on
        // the order when there is no number or no matching setting.
        if (_order.ChannelNumber.HasValue)
        {
            var setting = _settingsService.GetOrderingChannel(_order.ChannelNumber.Value);
            if (setting != null)
            {
                return setting.Name;
            }
        }

        return _order.ChannelName;
    }

    private string GetDestination()
    {
        // Same lookup order as GetChannel: configured destination name first, then the order's own
        // name.
        if (_order.DestinationNumber.HasValue)
        {
            var setting = _settingsService.GetDestination(_order.DestinationNumber.Value);
            if (setting != null)
            {
                return setting.Name;
            }
        }

        return _order.DestinationName;
    }

    private string GetPhone()
    {
        return _phoneParser.Format(_order.Phone);
    }

    private string GetPrice(PrintItem itemOrModifier)
    {
        if (itemOrModifier == null)
        {
            return null;
        }

        // A zero price is hidden only in optional mode; otherwise the price is formatted with the
        // current culture's currency format.
        if (_optional && itemOrModifier.Price == 0m)
        {
            return null;
        }

        return itemOrModifier.Price.ToString("c");
    }

    private string GetPrinter()
    {
        var printer = _settingsService.GetPrinter(_printer);
        return printer?.Name;
    }

    private string GetQuantity(PrintItem itemOrModifier)
    {
        if (itemOrModifier == null)
        {
            return null;
        }

        if (_optional && itemOrModifier.Quantity == 1)
        {
            return null;
        }

        return itemOrModifier.Quantity.ToString();
    }

    private string GetStation()
    {
        var station = _settingsService.GetStation(_station);
        return station?.Name;
    }

    private string GetReprintCount()
    {
        // A print count of 1 is the first print and yields null; a count of 3 gives "2".
        int reprintCount = _printCount - 1;
        if (reprintCount <= 0)
        {
            return null;
        }

        return reprintCount.ToString();
    }

    private string GetValue(string replaceable)
    {
        switch (replaceable)
        {
            case "Channel":
                return GetChannel();
            case "Destination":
                return GetDestination();
            case "OrderId":
                return _order.Id.ToString();
            case "OrderName":
                return _order.Name;
            case "Employee":
                return _order.Employee;
            case "CreatedDate":
                // Date and time formats follow the current culture.
                return _order.Created.ToString("d");
            case "CreatedTime":
                return _order.Created.ToString("t");
            case "CreatedDateTime":
                return _order.Created.ToString("g");
            case "CurrentDateTime":
                // Uses the local clock at generation time, not the order's time.
                return DateTime.Now.ToString("g");
            case "Printer":
                return GetPrinter();
            case "Station":
                return GetStation();
            case "SourceID":
                return _order.SourceId;
            case "SourceDeviceId":
                return _order.SourceDeviceId;
            case "GuestPhone":
                return GetPhone();
            case "ItemName":
                return _item?.Name;
            case "ItemNumber":
                return _item?.Number.ToString();
            case "ItemCount":
                // Counts every order item that is neither ignored nor canceled, not only the items
                // being printed.
                int count = _order.Items.Count(i => !i.Ignored && i.CanceledTime == null);
                return count.ToString();
            case "ItemGuest":
                return _item?.Guest;
            case "ItemNotes":
                return _item?.Notes;
            case "ItemPrice":
                return GetPrice(_item);
            case "ItemQuantity":
                return GetQuantity(_item);
            case "ModifierName":
                return _modifier?.Name;
            case "ModifierPrice":
                return GetPrice(_modifier);
            case "ModifierQuantity":
                return GetQuantity(_modifier);
            case "RequestedDateTime":
                var requested = _order.RequestedFinishTime;
                return requested?.ToString("g");
            case "ReprintCount":
                return GetReprintCount();
            case "Table":
                return _order.Table;
        }

        _logger.LogError("Unknown replaceable parameter {Replaceable}", replaceable);
        return $"{{{replaceable}}}";
    }
}
