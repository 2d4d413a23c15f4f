/*
 * Forwards a leader-state-synchronized message to the synchronization service, passing its change
 * type, leader device and follower device. Nothing is awaited, so an already completed task is
 * returned.
 */
using Dorroza.State.Services.Synchronization;
using Dorroza.State.Services.Synchronization.Notifications;

namespace Dorroza.State.Services.Notifications.Handlers;

internal class LeaderStateSynchronizedHandler : IHandler
{
	private readonly LeaderStateSynchronizedMessage _message;
	private readonly ISynchronizationService _synchronizationService;

	public LeaderStateSynchronizedHandler(LeaderStateSynchronizedMessage message,
	                                      ISynchronizationService        synchronizationService)
	{
		_message    = message;
		_synchronizationService = synchronizationService;
	}

	public Task ExecuteAsync()
	{
		_synchronizationService.OnLeaderStateSynchronized(_message.ChangeType,
		                                                  _message.LeaderDevice,
		                                                  _message.FollowerDevice);
		
		return Task.CompletedTask;
	}
}
