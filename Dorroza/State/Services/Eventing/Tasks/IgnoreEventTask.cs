/*
 * Marks one event as ignored in the repository and logs by the three-way result: a warning when it
 * was already ignored, information when newly ignored, and nothing when the repository returns
 * null. The repository result is returned unchanged.
 */
using System.Threading;
using System.Threading.Tasks;
using Dorroza.State.Eventing;
using Dorroza.State.Persistence;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Eventing.Tasks;

internal class IgnoreEventTask(EventIdentifier @event, IStateRepository repository, ILogger logger) :
    IIgnoreEventTask
{
    private readonly EventIdentifier _event = @event;
    private readonly ILogger _logger = logger;
    private readonly IStateRepository _repository = repository;
    
    public async Task<bool?> ExecuteAsync()
    {
        // Runs with CancellationToken.None, so once started the repository call cannot be
        // cancelled.
        var result = await _repository.IgnoreEventAsync(_event, CancellationToken.None);

        if (result == false)  // Don't log when result is null meaning it doesn't exist.
        {
            _logger.LogWarning(
                "Asked to ignore event {EventId} which is already ignored.",
                _event);
        }
        else if (result == true)
        {
            _logger.LogInformation(
                "Ignored event {EventId}.", 
                _event);
        }

        return result;
    }
}
