/*
 * Gives the current stored version of each command type: 3 for the station-update and day-part-set
 * commands and 1 for all others. Any stored version below these needs an upgrade step to read.
 */
#nullable enable

using Dorroza.State.Commands;
using System;

namespace Dorroza.State.Persistence.Conversion
{
    internal class CommandVersionProvider : ICommandVersionProvider
    {
        public Int32 GetVersion(Type type)
        {
            if (type == typeof(StationUpdateCommand))
            {
                return 3;
            }

            if (type == typeof(DayPartSetCommand))
            {
                return 3;
            }

            return 1;
        }
    }
}
