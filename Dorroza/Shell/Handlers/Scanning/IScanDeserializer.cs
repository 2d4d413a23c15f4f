using System.Diagnostics.CodeAnalysis;
using Dorroza.Printing.Documents;

namespace Dorroza.Shell.Handlers.Scanning;

/// <summary>
/// Reads the data of a scanned QR code.
/// </summary>
internal interface IScanDeserializer
{
    bool TryDeserialize(string json, [NotNullWhen(true)] out QRCodeData? data);
}
