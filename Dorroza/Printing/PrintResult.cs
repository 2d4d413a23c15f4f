/// <summary>
/// Three results; as integers, Success is 0, Failure 1 and Reroute 2.
/// </summary>
internal enum PrintResult
{
    Success,
    Failure,
    Reroute
}
