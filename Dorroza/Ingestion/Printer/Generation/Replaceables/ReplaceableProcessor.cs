/*
 * Writes one parsed replaceable value into the order, item or modifier of a shared
 * ReplaceableContext, choosing the target by the replaceable's name.
 */
namespace Dorroza.Ingestion.Printer.Generation.Replaceables;

internal class ReplaceableProcessor(ReplaceableContext context) : IReplaceableProcessor
{
    private readonly ReplaceableContext _context = context;

    public void Apply(string name, string value)
    {
        switch (name)
        {
            case "Channel":
                _context.Order.SourceChannelName = Clean(value);
                break;

            case "Employee":
                _context.Order.Employee = Clean(value);
                break;

            case "GuestPhone":
                _context.Order.Phone = Clean(value);
                break;

            // Item and modifier names need the context's Item or Modifier set beforehand, because
            // they are dereferenced without a null check.
            case "ItemGuest":
                _context.Item!.Guest = Clean(value);
                break;

            case "ItemName":
                _context.Item!.Name = Clean(value);
                break;

            case "ItemNotes":
                _context.Item!.Notes = Clean(value);
                break;

            case "ItemPrice":
                // Numeric and date values are parsed with the current culture and are not cleaned.
                // A malformed value throws. The default parse styles allow whitespace around the
                // value.
                _context.Item!.Price = decimal.Parse(value);
                break;

            case "ItemQuantity":
                _context.Item!.Quantity = int.Parse(value);
                break;

            case "ModifierName":
                _context.Modifier!.Name = Clean(value);
                break;

            case "ModifierPrice":
                _context.Modifier!.Price = decimal.Parse(value);
                break;

            case "ModifierQuantity":
                _context.Modifier!.Quantity = int.Parse(value);
                break;

            case "OrderName":
                _context.Order.Name = Clean(value);
                break;

            case "RequestedDateTime":
                _context.Order.RequestedTime = DateTimeOffset.Parse(value);
                break;

            case "SourceDeviceId":
                _context.Order.SourceDeviceId = Clean(value);
                break;

            case "SourceID":
                _context.Order.SourceId = Clean(value);
                break;

            case "Table":
                _context.Order.Table = Clean(value);
                break;

            // These names are recognised but their values are dropped, so only names not listed
            // here throw below.
            case "Printer":
            case "Station":
            case "ItemNumber":
            case "ItemCount":
            case "CreatedDate":
            case "CreatedTime":
            case "Destination":
            case "CreatedDateTime":
                break;

            default:
                throw new ArgumentException("Unknown replaceable '" + name + "'.", nameof(name));
        }
    }

    /// <summary>
    /// The patterns are verbatim strings, so they match a backslash followed by n or t, not real
    /// newline or tab characters. For example, "Extra\nCheese " becomes "Extra Cheese". Null or
    /// empty input yields an empty string.
    /// </summary>
    private static string Clean(string input)
    {
        if (string.IsNullOrEmpty(input))
            return string.Empty;

        return input
            .Replace(@"\n", " ")
            .Replace(@"\t", " ")
            .Trim();
    }
}
