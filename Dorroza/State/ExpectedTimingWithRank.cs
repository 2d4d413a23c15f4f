/*
 * Adds an integer rank to the optional release, start and finish values.
 */
namespace Dorroza.State;

public class ExpectedTimingWithRank : ExpectedTiming
{
    public int Rank { get; set; }
}
