/*
 * Empty notification message signalling that device registrations changed, carrying no data.
 */
namespace Dorroza.Registration.Site;

public class DeviceRegistrationsChangedMessage : Notification.Site.IMessage { }
