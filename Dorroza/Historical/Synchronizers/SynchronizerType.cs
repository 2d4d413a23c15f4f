/*
 * Lists the five synchronizer kinds that key synchronizers and cached push times.
 */
namespace Dorroza.Historical.Synchronizers;

public enum SynchronizerType
{
	DayPart,
	Order,
	OrderProduction,
	OrderUpdate,
	ProductionItem
}
