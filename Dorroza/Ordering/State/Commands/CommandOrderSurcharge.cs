/*
 * Immutable description of one surcharge to add to an order, carried in the list of
 * AddSurchargesToOrderCommand. Every value is set once in the constructor and read back through
 * matching properties.
 */
namespace Dorroza.Ordering.State.Commands;

public class CommandOrderSurcharge
{
    private readonly decimal _amount;
    private readonly Guid? _approvedByEmployeeId;
    private readonly Guid _employeeId;
    private readonly Guid _id;
    private readonly string _name;
    private readonly Guid? _orderItemId;
    private readonly Guid _surchargeId;
    private readonly bool _systemApplied;

    public decimal Amount => _amount;

    public Guid? ApprovedByEmployeeId => _approvedByEmployeeId;

    public Guid EmployeeId => _employeeId;

    public Guid Id => _id;

    public string Name => _name;

    public Guid? OrderItemId => _orderItemId;

    public Guid SurchargeId => _surchargeId;

    public bool SystemApplied => _systemApplied;

    /// <summary>
    /// The parameter order differs from the field order: amount comes fourth, then the optional
    /// order item id and the flag, and the two employee ids come last. Positional callers must
    /// follow this signature.
    /// </summary>
    public CommandOrderSurcharge(
        Guid id,
        Guid surchargeId,
        string name,
        decimal amount,
        Guid? orderItemId,
        bool systemApplied,
        Guid employeeId,
        Guid? approvedByEmployeeId)
    {
        _amount = amount;
        _approvedByEmployeeId = approvedByEmployeeId;
        _employeeId = employeeId;
        _id = id;
        _name = name;
        _orderItemId = orderItemId;
        _surchargeId = surchargeId;
        _systemApplied = systemApplied;
    }
}
