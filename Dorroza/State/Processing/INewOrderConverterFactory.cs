/*
 * Creates an order converter for an add command, its context and a map of station reroutes from
 * int to int.
 */
using Dorroza.State.Commands;
using System.Collections.Generic;

namespace Dorroza.State.Processing
{
    internal interface INewOrderConverterFactory
    {
        INewOrderConverter CreateConverter(OrderAddCommand order, ICommandContext context, Dictionary<int, int> stationReroutes);
    }
}
