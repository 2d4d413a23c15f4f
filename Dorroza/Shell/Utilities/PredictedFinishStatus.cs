namespace Dorroza.Shell.Utilities;

/// <summary>
/// How an order's predicted finish compares with its target time.
/// </summary>
internal enum PredictedFinishStatus
{
    None,
    Early,
    Late,
    Critical
}
