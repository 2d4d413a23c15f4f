/*
 * Carries the data for opening a table: the party and its size, plus the area, destination,
 * device, employee and time.
 */
using Dorroza.State.Commands;

namespace Dorroza.Ordering.State.Commands;

[Validator(typeof(OpenTableCommandValidator))]
public class OpenTableCommand : TableCommand
{
    public Guid AreaId { get; set; }
    public Guid DestinationId { get; set; }
    public Guid DeviceId { get; set; }
    public Guid EmployeeId { get; set; }
    public Guid PartyId { get; set; }
    public int PartySize { get; set; }
    public DateTimeOffset Time { get; set; }
}
