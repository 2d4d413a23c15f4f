/*
 * Base class for one typed step that upgrades a command from one stored version to the next. It
 * records the version pair the upgrader chains on, and it casts the untyped command to TValue
 * before calling the subclass.
 */
#nullable enable

using System;
using System.Text.Json;
using Dorroza.State.Commands;

namespace Dorroza.State.Persistence.Conversion
{
    internal abstract class CommandUpgrade<TValue> : ICommandUpgrade
        where TValue : ICommand
    {
        private readonly Int32 _fromVersion;
        private readonly Int32 _toVersion;

        protected CommandUpgrade(Int32 fromVersion, Int32 toVersion)
        {
            _fromVersion = fromVersion;
            _toVersion = toVersion;
        }

        public Type Type => typeof(TValue);
        public Int32 FromVersion => _fromVersion;
        public Int32 ToVersion => _toVersion;


        public void Upgrade(ICommand command, JsonDocument jsonDocument, Int32 version, Boolean deserialized)
        {
            // The cast throws InvalidCastException if the command is not a TValue.
            Upgrade((TValue)command, jsonDocument, version, deserialized);
        }

        protected abstract void Upgrade(TValue command, JsonDocument jsonDocument, Int32 version, Boolean deserialized);
    }
}
