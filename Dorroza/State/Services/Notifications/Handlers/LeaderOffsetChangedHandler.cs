/*
 * Passes the new offset from a leader-offset-changed message to the synchronization service. The
 * work finishes synchronously, so the task returned is already complete.
 */
using Dorroza.State.Services.Offset.Notifications;
using Dorroza.State.Services.Synchronization;

namespace Dorroza.State.Services.Notifications.Handlers;

internal class LeaderOffsetChangedHandler : IHandler
{
	private readonly LeaderOffsetChangedMessage _message;
	private readonly ISynchronizationService _synchronizationService;

	public LeaderOffsetChangedHandler(LeaderOffsetChangedMessage message,
	                                  ISynchronizationService synchronizationService)
	{
		_message = message;
		_synchronizationService = synchronizationService;
	}

	public Task ExecuteAsync()
	{
		_synchronizationService.OnLeaderOffsetChanged(_message.NewOffset);
		return Task.CompletedTask;
	}
}
