/*
 * Counts filled in by PredictionSummaryCalculator.Calculate. TotalCount covers only startable
 * orders and excludes NotStartableCount.
 */
namespace Dorroza.Shell.Calculators;

internal record struct PredictionSummaryResult
{
    public int TotalCount { get; set; }

    public int NotStartableCount { get; set; }

    public int EarlyCount { get; set; }

    public int LateCount { get; set; }

    public int CriticalCount { get; set; }
}
