namespace Dorroza.State.Commands;

using System;

/// <summary>
/// The command name is computed from the runtime type on construction. A subclass outside
/// Dorroza.State.Commands or without the Command suffix throws.
/// </summary>
public abstract class OrderCommand : ICommand
{
    private readonly string _name;

    public Guid Order { get; set; }

    /// <summary>
    /// Commands are identified by their order.
    /// </summary>
    Guid ICommand.Id => Order;

    string ICommand.Name => _name;

    protected OrderCommand() =>
        _name = CommandNameHelper.GetName(GetType());
}
