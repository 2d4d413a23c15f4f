/*
 * OrderUpdate command carrying an application Guid and an optional table value.
 */
namespace Dorroza.State.Commands;

using System;

public class OrderUpdateCommand : OrderCommand
{
    public Guid Application { get; set; }

    public string? Table { get; set; }
}
