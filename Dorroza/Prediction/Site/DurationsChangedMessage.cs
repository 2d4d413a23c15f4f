/*
 * Declares an IMessage with no members, so the type alone is its whole content.
 */
using Dorroza.Notification.Site;

namespace Dorroza.Prediction.Site;

public class DurationsChangedMessage : IMessage;
