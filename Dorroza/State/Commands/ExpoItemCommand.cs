/*
 * Base for expo commands that also target a single item by Guid.
 */
namespace Dorroza.State.Commands;

using System;

public abstract class ExpoItemCommand : ExpoOrderCommand
{
    public Guid Item { get; set; }
}
