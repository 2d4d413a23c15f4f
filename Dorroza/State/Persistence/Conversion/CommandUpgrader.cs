/*
 * Brings a deserialized or default-constructed command up to the target version by running
 * registered upgrade steps in sequence. Steps are grouped by command type and indexed by
 * FromVersion. Upgrade parses the stored JSON once, passes the same document to each step, and
 * advances by each step's ToVersion until the target is reached.
 */
#nullable enable

using Dorroza.State.Commands;
using Dorroza.Text.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Dorroza.State.Persistence.Conversion
{
    internal class CommandUpgrader : ICommandUpgrader
    {
        private readonly IJsonDocumentParser _jsonParser;
        private readonly Dictionary<Type, Dictionary<Int32, ICommandUpgrade>> _upgrades;

        public CommandUpgrader(IEnumerable<ICommandUpgrade> upgrades, IJsonDocumentParser jsonParser)
        {
            _jsonParser = jsonParser;

            // Two steps with the same type and FromVersion make ToDictionary throw, so
            // construction fails.
            _upgrades = upgrades.GroupBy(u => u.Type)
                                .ToDictionary(g => g.Key, g => g.ToDictionary(i => i.FromVersion));
        }

        public void Upgrade(ICommand command, String json, Int32 fromVersion, Int32 toVersion, Boolean deserialized)
        {
            Type commandType = command.GetType();
            if (!_upgrades.TryGetValue(commandType, out var upgrades))
            {
                throw new InvalidOperationException($"No upgrades found for {commandType.Name} command.");
            }

            Int32 version = fromVersion;
            JsonDocument jsonDocument = _jsonParser.Parse(json);

            // Example: going from 2 to 3 runs the step keyed 2, which sets version to 3 and ends
            // the loop. A missing key throws.
            while (version < toVersion)
            {
                if (!upgrades.TryGetValue(version, out ICommandUpgrade? upgrade))
                {
                    throw new InvalidOperationException($"No upgrade found for {commandType.Name} command from version {version}.");
                }

                upgrade.Upgrade(command, jsonDocument, fromVersion, deserialized);
                version = upgrade.ToVersion;
            }
        }
    }
}
