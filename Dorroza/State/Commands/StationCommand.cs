/*
 * Base for station commands: the name comes from the runtime type, while Id and Station are
 * independent settable fields.
 */
namespace Dorroza.State.Commands;

using System;

public abstract class StationCommand : ICommand
{
    private readonly string _name;

    public int Station { get; set; }

    public Guid Id { get; set; }

    string ICommand.Name => _name;

    protected StationCommand() =>
        _name = CommandNameHelper.GetName(GetType());
}
