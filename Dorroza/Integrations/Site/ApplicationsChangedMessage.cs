/*
 * Empty notification message signalling that the set of applications changed.
 */
namespace Dorroza.Integrations.Site;

public class ApplicationsChangedMessage : Notification.Site.IMessage { }
