/*
 * Maps a command name string to a Type through one Resolve call.
 */
using System;

namespace Dorroza.State.Commands;

public interface ICommandResolver
{
    Type Resolve(string name);
}
