/*
 * Picks a rank for an order inserted at a given index of a rank-sorted list. An empty list gives
 * 20. The front of the list gives half the first rank, e.g. 30 becomes 15. The end of the list
 * gives the last rank plus 20. Any other slot gives the integer average of the two neighbouring
 * ranks.
 */
namespace Dorroza.State.Timing.Priority;

internal class RankCalculator : IRankCalculator
{
    public int Calculate(IReadOnlyList<ICalculatedOrder> orders, int index)
    {
        if (orders.Count == 0)
        {
            return 20;
        }

        if (index == 0)
        {
            int rank = orders[0].Order.Rank;

            return rank / 2;
        }
        else
        {
            if (index == orders.Count)
            {
                return orders[orders.Count - 1].Order.Rank + 20;
            }
            else
            {
                // orders[index - 1] is the order before the slot and orders[index] the one after
                // it. Neighbours 40 and 60 give 50, while adjacent ranks 40 and 41 give 40, which
                // equals the lower rank.
                int nextRank = orders[index - 1].Order.Rank;
                int rank = orders[index].Order.Rank;

                return (rank + nextRank) / 2;
            }
        }
    }
}
