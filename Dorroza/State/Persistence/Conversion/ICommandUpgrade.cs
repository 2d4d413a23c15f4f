/*
 * One step that upgrades a command of Type from FromVersion to ToVersion, using the stored JSON
 * document.
 */
#nullable enable

using Dorroza.State.Commands;
using System;
using System.Text.Json;

namespace Dorroza.State.Persistence.Conversion
{
    internal interface ICommandUpgrade
    {
        Type Type { get; }
        Int32 FromVersion { get; }
        Int32 ToVersion { get; }

        void Upgrade(ICommand command, JsonDocument jsonDocument, Int32 version, Boolean deserialized);
    }
}
