/*
 * Empty message. Receiving it makes PrinterConfigurationService apply profiles locally.
 */
using Dorroza.Notification.Site;

namespace Dorroza.Printing.Processing.Notifications;

internal class ApplyPrinterProfilesMessage : IMessage
{
}
