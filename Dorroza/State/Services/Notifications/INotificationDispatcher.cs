/*
 * Contract for a notification dispatcher that is set up through one synchronous Initialize call.
 */
#nullable enable
namespace Dorroza.State.Services.Notifications;

internal interface INotificationDispatcher
{
    void Initialize();
}
