/*
 * Walks the finished list front to back and rewrites calculation ranks so each order ranks above
 * the one before it. lastRank holds the previous kept or adjusted rank, starting at 0. Comparisons
 * read the stored Order.Rank, while adjustments are written to Calculation.Rank. A rank not above
 * lastRank moves to the midpoint toward the smallest later rank above lastRank, or to lastRank +
 * 20 if there is none. A rank above lastRank, when more than one later order ranks lower, is tried
 * at the midpoint between lastRank and the smallest later rank.
 */
namespace Dorroza.State.Timing.Recalculation;

internal class RankAdjustor : IRankAdjustor
{
    private const int IdealGap = 20;
    public void Adjust(List<ICalculatedOrder> orders)
    {
        if (orders.Count == 0) return;

        int lastRank = 0;

        for (int i = 0; i < orders.Count; i++)
        {
            ICalculatedOrder order = orders[i];
            int rank = order.Order.Rank;

            // The last order has nothing after it to fit between, so if it is out of order it
            // simply gets lastRank + 20; for example, lastRank 50 and rank 30 give 70.
            if (i == orders.Count - 1 && rank <= lastRank)
            {
                order.Calculation.Rank = lastRank + IdealGap;
                break;
            }

            int? adjustedRank = null;

            if (rank > lastRank)
            {
                Evaluation evaluation = Evaluate(rank, orders, i + 1);
                // Example: ranks 40, 10, 20, 60 with lastRank 0. For 40, two later ranks are lower
                // and Min is 10, so the midpoint is 5. Evaluate(5) finds no lower later rank, so
                // the order gets 5. Next, 10 has no lower later rank and is kept.
                if (evaluation.Less > 1)
                {
                    int midpoint = lastRank + (evaluation.Min - lastRank) / 2;

                    if (midpoint > lastRank)
                    {
                        evaluation = Evaluate(midpoint, orders, i + 1);
                        if (evaluation.Less <= 1) adjustedRank = midpoint;
                    }
                }
            }
            else
            {
                Evaluation evaluation = Evaluate(lastRank, orders, i + 1);
                if (evaluation.NextGreater.HasValue)
                {
                    int nextGreater = evaluation.NextGreater.Value;
                    // Example: lastRank 40 and nextGreater 60 give 50; nextGreater 41 leaves no
                    // gap, so the order gets 41, equal to that later rank.
                    adjustedRank = consider(nextGreater);
                }
                else
                    adjustedRank = lastRank + IdealGap;
            }

            if (adjustedRank is not null)
            {
                order.Calculation.Rank = adjustedRank.Value;
                lastRank = adjustedRank.Value;
            }
            else
            {
                lastRank = rank;
            }
        }

        return;

        int consider(int nextGreater)
        {
            return nextGreater - lastRank > 1
                ? lastRank + (nextGreater - lastRank)/2
                : nextGreater;

        }
    }

    private static Evaluation Evaluate(int rank, List<ICalculatedOrder> orders, int startingIndex)
    {
        // With no later orders, Less stays 0, NextGreater stays null and Min stays int.MaxValue.
        Evaluation evaluation = new() { Min = int.MaxValue };

        for (int i = startingIndex; i < orders.Count; i++)
        {
            int nextRank = orders[i].Order.Rank;

            if (nextRank > rank)
            {
                if (evaluation.NextGreater.HasValue)
                {
                    if (nextRank < evaluation.NextGreater) evaluation.NextGreater = nextRank;
                }
                else
                {
                    evaluation.NextGreater = nextRank;
                }
            }
            else if (nextRank < rank)
            {
                // A later rank equal to the probe counts as neither greater nor less, but it still
                // lowers Min.
                evaluation.Less++;
            }

            if (nextRank < evaluation.Min) evaluation.Min = nextRank;
        }

        return evaluation;
    }

    private class Evaluation
    {
        internal int Less { get; set; }
        internal int? NextGreater { get; set; }
        internal int Min { get; set; }
    }
}
