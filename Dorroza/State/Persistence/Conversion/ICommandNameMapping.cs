/*
 * One rename pair from an old stored command name to its replacement.
 */
#nullable enable

using System;

namespace Dorroza.State.Persistence.Conversion
{
    internal interface ICommandNameMapping
    {
        String OldName { get; }
        String NewName { get; }
    }
}
