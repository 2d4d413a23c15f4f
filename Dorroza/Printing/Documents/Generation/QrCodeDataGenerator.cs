/*
 * Serializes a QRCodeData record into a JSON string. The record holds the QR function, the order
 * id, and the print item's first id, or Guid.Empty when no item is given.
 */
using System;
using System.Linq;
using System.Text.Json;
using Dorroza.Printing.Templates.Elements;

namespace Dorroza.Printing.Documents.Generation;

internal class QrCodeDataGenerator : IQrCodeDataGenerator
{
    public string GetData(QRCodeFunction function, PrintOrder order, PrintItem? printItem)
    {
        var data = new QRCodeData
        {
            Function = function,
            OrderId = order.Id,
            ItemId = printItem?.ItemIds.First() ?? Guid.Empty,
        };
        return JsonSerializer.Serialize(data);
    }
}
