/*
 * Creates one NewItemConverter per command item, handing it the shared event dispatcher.
 */
using System;
using Dorroza.State.Commands;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.State.Processing;

internal class NewItemConverterFactory : INewItemConverterFactory
{
    private readonly IEventDispatcher _eventDispatcher;
    private readonly IServiceProvider _serviceProvider;

    public NewItemConverterFactory(IEventDispatcher eventDispatcher, IServiceProvider serviceProvider)
    {
        _eventDispatcher = eventDispatcher;
        _serviceProvider = serviceProvider;
    }

    public INewItemConverter CreateConverter(Commands.OrderAddCommand.Item item, int itemNumber, NewItemContext context)
    {
        // The state is resolved from the service provider on each call rather than once in the
        // constructor.
        IStateInternal state = _serviceProvider.GetRequiredService<IStateInternal>();
        return new NewItemConverter(item, itemNumber, context, state, _eventDispatcher);
    }
}
