/*
 * Exposes one switch that enables or disables offset advancement.
 */
namespace Dorroza.State.Services;

public interface IStateMaintenanceService
{
    void EnableOffsetAdvancement(bool enable);
}
