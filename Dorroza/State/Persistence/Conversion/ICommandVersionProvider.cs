/*
 * Reports the current stored version number for a command type.
 */
#nullable enable

using System;

namespace Dorroza.State.Persistence.Conversion
{
    public interface ICommandVersionProvider
    {
        Int32 GetVersion(Type type);
    }
}
