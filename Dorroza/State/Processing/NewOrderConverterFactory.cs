/*
 * Creates a fresh NewOrderConverter for each order-add command, handing it the shared item
 * converter factory and number generator. Per-order state, such as the item counter and station
 * dictionaries, lives in each converter.
 */
using Dorroza.State.Commands;

namespace Dorroza.State.Processing;

internal class NewOrderConverterFactory : INewOrderConverterFactory
{
    private IItemNumberGenerator _itemNumberGenerator;
    private readonly INewItemConverterFactory _itemConverterFactory;
    public NewOrderConverterFactory(INewItemConverterFactory itemConverterFactory, IItemNumberGenerator itemNumberGenerator)
    {
        _itemNumberGenerator = itemNumberGenerator;
        _itemConverterFactory = itemConverterFactory;
    }

    public INewOrderConverter CreateConverter(OrderAddCommand order, ICommandContext context, Dictionary<int, int> stationReroutes) =>
        new NewOrderConverter(order, context, stationReroutes, _itemConverterFactory, _itemNumberGenerator);
}
