/*
 * Base for order commands that act on one item at one station.
 */
namespace Dorroza.State.Commands;

using System;

public abstract class MakeItemCommand : OrderCommand
{
    public int Station { get; set; }

    public Guid Item { get; set; }
}
