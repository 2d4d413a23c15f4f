/*
 * Holds the fixed set of replaceable names that templates may reference, each with a value type
 * and a flag, and looks them up by name for the parsers. The table is built once in the static
 * constructor and shared by every instance. The Replaceables property returns that same dictionary
 * object.
 */
namespace Dorroza.Printing.Templates.Replaceables
{
    internal class ReplaceableRegistry : IReplaceableRegistry
    {
        private static readonly Dictionary<string, Replaceable> _replaceables;

        public Dictionary<string, Replaceable> Replaceables => _replaceables;

        static ReplaceableRegistry()
        {
            // ToDictionary keys entries by Name and throws on a repeated name, which would make
            // the type fail to initialize. The default comparer makes lookups case-sensitive, so
            // "SourceID" and "SourceDeviceId" must be written exactly as listed. The third
            // argument is false only for ItemName and ModifierName.
            _replaceables =
                new List<Replaceable>
                {
                    new("Channel", ReplaceableType.String, true),
                    new("CreatedDate", ReplaceableType.Date, true),
                    new("CreatedDateTime", ReplaceableType.DateTime, true),
                    new("CreatedTime", ReplaceableType.Time, true),
                    new("CurrentDateTime", ReplaceableType.DateTime, true),
                    new("Destination", ReplaceableType.String, true),
                    new("Employee", ReplaceableType.String, true),
                    new("GuestPhone", ReplaceableType.Phone, true),
                    new("ItemCount", ReplaceableType.Number, true),
                    new("ItemGuest", ReplaceableType.String, true),
                    new("ItemName", ReplaceableType.String, false),
                    new("ItemNotes", ReplaceableType.String, true),
                    new("ItemNumber", ReplaceableType.Number, true),
                    new("ItemPrice", ReplaceableType.Currency, true),
                    new("ItemQuantity", ReplaceableType.Number, true),
                    new("ModifierName", ReplaceableType.String, false),
                    new("ModifierPrice", ReplaceableType.Currency, true),
                    new("ModifierQuantity", ReplaceableType.Number, true),
                    new("OrderId", ReplaceableType.String, true),
                    new("OrderName", ReplaceableType.String, true),
                    new("Printer", ReplaceableType.String, true),
                    new("ReprintCount", ReplaceableType.Number, true),
                    new("RequestedDateTime", ReplaceableType.DateTime, true),
                    new("SourceDeviceId", ReplaceableType.String, true),
                    new("SourceID", ReplaceableType.String, true),
                    new("Station", ReplaceableType.String, true),
                    new("Table", ReplaceableType.String, true),
                }.ToDictionary(replaceable => replaceable.Name);
        }

        /// <summary>
        /// Returns null for an unknown name instead of throwing. ExceptionParser and TokenProcessor
        /// turn that null into a ParserException.
        /// </summary>
        public Replaceable? GetReplaceable(string name)
        {
            return _replaceables.TryGetValue(name, out var replaceable) ? replaceable : null;
        }
    }
}
