/*
 * Checks whether a text value can be read as the type registered for a replaceable name. Unknown
 * names and unknown types are rejected.
 */
using Dorroza.PhoneNumber;
using Dorroza.Printing.Templates.Replaceables;

namespace Dorroza.Ingestion.Printer.Generation.Replaceables;

internal class ReplaceableValidator(IReplaceableRegistry replaceableRegistry, IPhoneNumberParser phoneNumberParser) : IReplaceableValidator
{
    private readonly IPhoneNumberParser _phoneNumberParser = phoneNumberParser;
    private readonly IReplaceableRegistry _replaceableRegistry = replaceableRegistry;

    public bool IsValid(string name, string value, bool forceTrim)
    {
        Replaceable? replaceable = _replaceableRegistry.GetReplaceable(name);
        if (replaceable == null)
            return false;

        // Trimming happens before the type check, so a trimmable String replaceable never fails
        // the leading-space rule below.
        if (replaceable.Trimmable || forceTrim)
            value = value.Trim();

        // The number, date and time checks use the current culture's formats.
        return replaceable.Type switch
        {
            ReplaceableType.Currency => decimal.TryParse(value, out _),
            ReplaceableType.Date => DateOnly.TryParse(value, out _),
            ReplaceableType.DateTime => DateTime.TryParse(value, out _),
            ReplaceableType.Number => int.TryParse(value, out _),
            ReplaceableType.Phone => _phoneNumberParser.TryParseNumber(value, out _),
            ReplaceableType.String => value == string.Empty || value[0] != ' ',//leading spaces indicate a misread value.
            ReplaceableType.Time => TimeOnly.TryParse(value, out _),
            _ => false
        };
    }
}
