namespace Dorroza.Labor.Services;

/// <summary>
/// Clocks employees in and out and starts and ends their breaks. Declared from its callers: the members they call.
/// </summary>
public interface ILaborService
{
    Task ClockInAsync(Clockin request);
    Task ClockOutAsync(Clockout request);
    Task EndBreakAsync(EndBreak request);
    Task StartBreakAsync(StartBreak request);
}
