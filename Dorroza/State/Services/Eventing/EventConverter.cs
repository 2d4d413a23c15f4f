/*
 * Converts between stored EventInfo records and live IEvent objects. GetEvent maps an old command
 * name to its final name, resolves the type and deserializes the JSON. When the stored version is
 * older than the type's current version, it hands the command to the upgrader before building the
 * event through the factory. GetEventInfo goes the other way: it serializes the command and stamps
 * it with the current version, so records written now need no upgrade when read back.
 */
using System;
using Dorroza.Logging;
using Dorroza.State.Commands;
using Dorroza.State.Eventing;
using Dorroza.State.Persistence;
using Dorroza.State.Persistence.Conversion;
using Dorroza.Text.Json;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Eventing;

// Internal service used to convert persistence event DTOs to Event/ICommand objects that
// are used for event processing.  When resolving command types, migrations are performed
// so that renamed commands deserialize correctly.
// Additionally, migrations are applied to commands so older events are properly upgraded
// before being played out.
internal class EventConverter : IEventConverter
{
    private readonly ICommandResolver _commandResolver;
    private readonly ICommandUpgrader _commandUpgrader;
    private readonly ICommandVersionProvider _commandVersionProvider;
    private readonly IEventFactory _eventFactory;
    private readonly IJsonSerializer _jsonSerializer;
    private readonly ILogger _logger;
    private readonly ICommandNameMigrationRegistry _commandNameMigrationRegistry;

    public EventConverter(
        ICommandResolver commandResolver,
        IEventFactory eventFactory,
        ICommandVersionProvider commandVersionProvider,
        ICommandUpgrader commandUpgrader,
        IJsonSerializer jsonSerializer,
        ILogger<EventConverter> logger,
        ICommandNameMigrationRegistry commandNameMigrationRegistry)
    {
        _commandResolver = commandResolver;
        _commandUpgrader = commandUpgrader;
        _commandVersionProvider = commandVersionProvider;
        _eventFactory = eventFactory;
        _jsonSerializer = jsonSerializer;
        _logger = logger;
        _commandNameMigrationRegistry = commandNameMigrationRegistry;
    }

    public IEvent GetEvent(EventInfo eventInfo)
    {
        // The name goes through the migration registry before resolution, so a record saved under
        // a renamed command still finds its current type.
        var resolvedName = _commandNameMigrationRegistry.GetFinalName(eventInfo.CommandType);
        var commandType = _commandResolver.Resolve(resolvedName);
        if (commandType is null)
        {
            _logger.LogAndReportError("Unable to resolve command type for event {Event}.", eventInfo.CommandType, eventInfo.GetIdentifier());
            throw new StateException("Unable to resolve command type.", null);
        }
        var actualVersion = _commandVersionProvider.GetVersion(commandType);
        // Upgrading runs only for a non-zero stored version below the current one. Stored 2
        // against current 4 migrates, while stored 4, stored 5 or stored 0 are used exactly as
        // deserialized.
        var migrationRequired = eventInfo.CommandVersion != 0 && eventInfo.CommandVersion < actualVersion;
        ICommand command;
        bool deserialized;
        try
        {
            command = (ICommand)_jsonSerializer.Deserialize(
                eventInfo.CommandData,
                commandType,
                StateJsonSerializerOptions.Default)!;
            deserialized = true;
        }
        catch (Exception ex)
        {
            // A failed parse is fatal only when no upgrade follows. Otherwise the upgrader gets a
            // blank instance from the parameterless constructor together with the raw stored data.
            if (!migrationRequired)
                throw new StateException("Failed to deserialize command.", ex);

            // Migrations will be performed this round. Create a new instance of the command
            // so it can be migrated in the next step. It will then be deserialized after
            // being upgraded.
            command = (ICommand)Activator.CreateInstance(commandType)!;
            deserialized = false;
        }

        if (migrationRequired)
        {
            // The flag tells the upgrader whether the command already holds the parsed data or is
            // the blank instance created above.
            _commandUpgrader.Upgrade(command, eventInfo.CommandData, eventInfo.CommandVersion, actualVersion, deserialized);
        }
        // The factory receives the event's own Version, which is separate from CommandVersion, and
        // the remaining fields are copied across unchanged.
        var evt = _eventFactory.CreateEvent(eventInfo.Version);
        evt.Command = command;
        evt.Created = eventInfo.Time;
        evt.Device = eventInfo.Device;
        evt.IsIgnored = eventInfo.IsIgnored;
        evt.Sequence = eventInfo.Sequence;
        return evt;
    }

    public EventInfo GetEventInfo(IEvent evt)
    {
        var command = evt.Command;
        var commandType = command.GetType();
        return new EventInfo()
        {
            CommandData = _jsonSerializer.Serialize(command, commandType, StateJsonSerializerOptions.Default),
            CommandType = command.Name,
            CommandVersion = _commandVersionProvider.GetVersion(commandType),
            Device = evt.Device,
            Id = evt.Command.Id,
            IsIgnored = evt.IsIgnored,
            Sequence = evt.Sequence,
            Time = evt.Created,
            Version = evt.Version
        };
    }
}
