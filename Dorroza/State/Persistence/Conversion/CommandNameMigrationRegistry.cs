/*
 * Turns a stored command name into its current name by following old-to-new renames. The
 * constructor loads all mappings and then points each entry directly at the end of its chain, so a
 * later GetFinalName finishes in one step. The same method walks the chains during that
 * compression and throws on a cycle, which makes construction fail.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorroza.State.Persistence.Conversion
{
    internal class CommandNameMigrationRegistry : ICommandNameMigrationRegistry
    {
        private readonly Dictionary<string, string> _map = new(StringComparer.OrdinalIgnoreCase);

        public CommandNameMigrationRegistry(IEnumerable<ICommandNameMapping> mappings)
        {
            foreach (ICommandNameMapping mapping in mappings)
            {
                RegisterMappingInternal(mapping.OldName, mapping.NewName);
            }

            CompressAllChains();
        }

        private void RegisterMappingInternal(String oldName, String newName)
        {
            // A repeated old name overwrites the earlier target, and keys match
            // case-insensitively.
            _map[oldName] = newName;
        }

        private void CompressAllChains()
        {
            foreach (String key in _map.Keys.ToList())
            {
                // Example: A→B and B→C become A→C and B→C.
                _map[key] = GetFinalName(key);
            }
        }

        public String GetFinalName(String name)
        {
            String current = name;
            var seenNames = new HashSet<String>(StringComparer.OrdinalIgnoreCase);

            while (true)
            {
                // A name with no entry, or one mapped to itself in any casing, is already final.
                if (!_map.TryGetValue(current, out String? value) || value.Equals(current, StringComparison.OrdinalIgnoreCase))
                {
                    break;
                }

                // With A→B and B→A, A and B are recorded, then A repeats and throws.
                if (!seenNames.Add(current))
                {
                    throw new InvalidOperationException($"Circular reference detected in command name mappings starting from '{name}'");
                }

                current = value;
            }

            return current;
        }
    }
}
