/*
 * Computes a single integer end index for items, taking no arguments.
 */
namespace Dorroza.Ingestion.Printer.Generation.Resolution;

public interface IItemsEndIndexCalculator
{
    int Calculate();
}
