/*
 * Ignores a list of events one at a time through the repository and collects the identifiers that
 * were newly ignored. An already-ignored event logs a warning, a null result logs an error, and an
 * exception is logged and reported without stopping the loop, so the result can be shorter than
 * the input; for example three ids where one is already ignored and one is missing return a list
 * of one.
 */
using System.Threading;
using System.Threading.Tasks;
using Dorroza.State.Eventing;
using Dorroza.State.Persistence;
using Dorroza.Logging;
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Eventing.Tasks;

internal class IgnoreEventsTask(List<EventIdentifier> identifiers, IStateRepository repository, ILogger logger) :
    IIgnoreEventsTask
{
    private readonly List<EventIdentifier> _identifiers = identifiers;
    private readonly ILogger _logger = logger;
    private readonly IStateRepository _repository = repository;
    
    public async Task<List<EventIdentifier>> ExecuteAsync(CancellationToken cancellationToken)
    {
        List<EventIdentifier> ignored = [];
        
        foreach (var identifier in _identifiers)
        {
            // If the repository throws OperationCanceledException it is caught below like any
            // other exception, and the loop moves on to the next identifier.
            try
            {
                var result = await _repository.IgnoreEventAsync(identifier, cancellationToken);

                if (result == true)
                {
                    ignored.Add(identifier);
                }
                else if (result == false)
                {
                    _logger.LogWarning(
                        "Asked to ignore event {EventId} which is already ignored.",
                        identifier);
                }
                else
                {
                    _logger.LogError(
                        "Asked to ignore event {EventId} which does not exist.",
                        identifier);
                }
            }
            catch (Exception e)
            {
                var typeName = GetType().Name;

                _logger.LogAndReportError(
                    e,
                    "Unhandled exception ignoring event {EventId} for type {Type}: {Message}",
                    $"{identifier.Device}-{identifier.Sequence}",
                    typeName,
                    e.Message);
            }
        }

        return ignored;
    }
}
