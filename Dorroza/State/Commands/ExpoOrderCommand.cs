/*
 * Base for order commands that also name an expo order Guid and a station number.
 */
namespace Dorroza.State.Commands;

using System;

public abstract class ExpoOrderCommand : OrderCommand
{
    public Guid ExpoOrder { get; set; }

    public int Station { get; set; }
}
