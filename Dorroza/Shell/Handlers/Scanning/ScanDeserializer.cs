/*
 * Parses scanner text as JSON QRCodeData. It succeeds only for non-blank input that parses to an
 * object whose IsValid returns true, and it reports malformed JSON as failure instead of throwing.
 */
namespace Dorroza.Shell.Handlers.Scanning;

using Dorroza.Printing.Documents;

using System.Diagnostics.CodeAnalysis;
using System.Text.Json;

internal class ScanDeserializer : IScanDeserializer {
    public bool TryDeserialize(
        string json,
        [NotNullWhen(true)] out QRCodeData? data) {
        data = null;

        if (string.IsNullOrWhiteSpace(json)) {
            return false;
        }

        try {
            var result = JsonSerializer.Deserialize<QRCodeData>(json);
            if (result?.IsValid() == true) {
                data = result;
                return true;
            }
        } catch (JsonException) {
            // ... fall through and return false...
        }

        return false;
    }
}
