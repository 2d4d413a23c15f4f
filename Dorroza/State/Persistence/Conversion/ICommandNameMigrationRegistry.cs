/*
 * Maps a possibly renamed stored command name to its current name.
 */
#nullable enable

using System;

namespace Dorroza.State.Persistence.Conversion
{
    public interface ICommandNameMigrationRegistry
    {
        String GetFinalName(String name);
    }
}
