/*
 * Upgrades a command in place from its stored version to a target version, given its raw JSON.
 */
using Dorroza.State.Commands;
using System;

namespace Dorroza.State.Persistence.Conversion
{
    public interface ICommandUpgrader
    {
        void Upgrade(ICommand command, String json, Int32 fromVersion, Int32 toVersion, Boolean deserialized);
    }
}
