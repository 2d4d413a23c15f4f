/*
 * Converts between stored EventInfo rows and in-memory Event objects. Reading maps the stored name
 * through the migration registry, resolves the command type and deserializes the command JSON.
 * When the stored version differs from the current one, it hands the command and its raw JSON to
 * the upgrader. Writing serializes the command and stamps it with the current version, so a
 * freshly written event needs no upgrade while that version stays current.
 */
#nullable enable

using Dorroza.State.Commands;
using Dorroza.State.Eventing;
using Dorroza.Text.Json;
using System;

namespace Dorroza.State.Persistence.Conversion
{
    internal class EventConverter : IEventConverter
    {
        private readonly ICommandNameMigrationRegistry _commandNameMigrationRegistry;
        private readonly IJsonSerializer _jsonSerializer;
        private readonly ICommandUpgrader _upgrader;
        private readonly ICommandVersionProvider _versionProvider;

        public EventConverter(IJsonSerializer jsonSerializer,
                              ICommandVersionProvider versionProvider,
                              ICommandUpgrader upgrader,
                              ICommandNameMigrationRegistry commandNameMigrationRegistry)
        {
            _commandNameMigrationRegistry = commandNameMigrationRegistry;
            _jsonSerializer = jsonSerializer;
            _upgrader = upgrader;
            _versionProvider = versionProvider;
        }

        public Event GetEvent(EventInfo eventInfo, ICommandResolver commandResolver)
        {
            String name = _commandNameMigrationRegistry.GetFinalName(eventInfo.Type);
            Type commandType = commandResolver.Resolve(name);
            Int32 fromVersion = eventInfo.CommandVersion;
            Int32 toVersion = _versionProvider.GetVersion(commandType);
            // Any mismatch counts, including a stored version above the current one. For example,
            // a DayPartSetCommand stored at 2 against the current 3 makes this true.
            Boolean upgradeRequired = fromVersion != toVersion;
            ICommand command;
            Boolean deserialized;

            try
            {
                command = (ICommand)_jsonSerializer.Deserialize(eventInfo.Command,
                                                                commandType,
                                                                StateJsonSerializerOptions.Default);

                deserialized = true;
            }
            catch
            {
                if (!upgradeRequired)
                {
                    throw;
                }

                // This needs a public parameterless constructor. The upgrade steps then fill the
                // blank instance from the raw JSON, and deserialized=false is passed along to
                // them.
                command = (ICommand)Activator.CreateInstance(commandType)!;
                deserialized = false;
            }

            if (upgradeRequired)
            {
                // For a type with no registered steps, or with no step from the stored version,
                // the upgrader throws. For example, a StationUpdateCommand stored at 1 fails here.
                _upgrader.Upgrade(command, eventInfo.Command, fromVersion, toVersion, deserialized);
            }

            return new Event()
            {
                Command = command,
                Created = eventInfo.Created,
                Device = eventInfo.Device,
                IsIgnored = eventInfo.Ignored,
                Received = eventInfo.Received,
                Sequence = eventInfo.Sequence,
                Version = eventInfo.Version
            };
        }

        public EventInfo GetEventInfo(Event evt)
        {
            Type type = evt.Command.GetType();

            // Type stores the command's own Name, not a migrated one, so the name mappings matter
            // only when reading.
            return new EventInfo()
            {
                Command = _jsonSerializer.Serialize(evt.Command, type, StateJsonSerializerOptions.Default),
                CommandVersion = _versionProvider.GetVersion(type),
                Created = evt.Created,
                Device = evt.Device,
                Ignored = evt.IsIgnored,
                ObjectId = evt.Command.Id,
                Received = evt.Received,
                Sequence = evt.Sequence,
                Type = evt.Command.Name,
                Version = evt.Version,
            };
        }
    }
}
