/*
 * Creates a calculation context from a current time and a set of excluded order ids.
 */
namespace Dorroza.State.Timing;

interface ICalculationContextFactory
{
    ICalculationContext CreateContext(DateTimeOffset currentTime, HashSet<Guid> excludedOrders);
}
