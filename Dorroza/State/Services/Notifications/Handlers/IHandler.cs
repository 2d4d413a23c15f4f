/*
 * Contract for a notification handler whose work runs through one parameterless asynchronous
 * method.
 */
#nullable enable
namespace Dorroza.State.Services.Notifications.Handlers;

internal interface IHandler
{
    Task ExecuteAsync();
}
