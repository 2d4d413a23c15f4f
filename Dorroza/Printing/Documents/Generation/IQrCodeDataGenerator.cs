/*
 * Produces QR code data from a function, an order and one item.
 */
using Dorroza.Printing.Templates.Elements;

namespace Dorroza.Printing.Documents.Generation;

internal interface IQrCodeDataGenerator
{
	string GetData(QRCodeFunction function, PrintOrder order, PrintItem printItem);
}
