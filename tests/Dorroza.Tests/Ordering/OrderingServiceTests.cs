using System.Net;
using Dorroza.Api.Order;
using Dorroza.Api.Validation;
using Dorroza.Application;
using Dorroza.Communication.Api.Routing;
using Dorroza.Communication.Peer;
using Dorroza.Communication.Peer.Leadership;
using Dorroza.Communication.Peer.Notifications;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Communication.Server;
using Dorroza.Communication.Server.Connection;
using Dorroza.Communication.Server.Notifications.WebSockets;
using Dorroza.Integrations.Site;
using Dorroza.Ordering;
using Dorroza.Ordering.AdvanceOrders.Changes;
using Dorroza.Persistence;
using Dorroza.Settings;
using Dorroza.Settings.Comparers;
using Dorroza.Settings.Site;
using Dorroza.State;
using Dorroza.State.Services;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using CancelOrder = Dorroza.State.Services.CancelOrder;
using NewOrder = Dorroza.State.Services.NewOrder;

namespace Dorroza.Tests.Ordering;

/// <summary>
/// Orders sent to the order API go through AddOrdering's own classes; the parts around them (state,
/// settings, peers, server) are stand-ins, and advance orders are stored in a SQLite file.
/// </summary>
public sealed class OrderingServiceTests : IDisposable
{
    private readonly string _directory = Directory.CreateTempSubdirectory().FullName;
    private readonly List<NewOrder> _stateOrders = [];
    private readonly TaskCompletionSource<NewOrder> _stateOrderAdded = new(TaskCreationOptions.RunContinuationsAsynchronously);
    private static readonly Guid LiveOrder = Guid.NewGuid();
    private readonly List<object> _stateChanges = [];
    private readonly ILeaderService _leaderService = Fake.Of<ILeaderService>(("get_IsLeader", () => (bool?)true));
    private DateTimeOffset _now = new(2025, 3, 1, 12, 0, 0, TimeSpan.Zero);
    private readonly ServiceProvider _provider;
    private readonly RouteCapture _routes = new();
    private readonly List<Delegate> _siteHandlers = [];
    private readonly List<Guid?> _acknowledged = [];
    private static readonly Workflow Burger = new() { Number = 5, Name = "Burger", Path = 1, Target = WorkflowTarget.Items, Destinations = [] };

    public OrderingServiceTests()
    {
        _provider = new ServiceCollection()
            .AddSharedServices()
            .AddDatabase()
            .AddOrdering()
            .AddSingleton(typeof(ILogger<>), typeof(NullLogger<>))
            .AddSingleton(Fake.Of<ITimeProvider>(("GetLocalNow", () => _now)))
            .AddSingleton(Fake.Of<IApplicationDirectories>(("GetDatabase", () => _directory)))
            .AddSingleton(Fake.Of<IStateService>(
                ("AddOrderAsync", (NewOrder order) => { _stateOrders.Add(order); _stateOrderAdded.TrySetResult(order); return Task.CompletedTask; }),
                ("CancelOrderAsync", (CancelOrder cancel) => { _stateChanges.Add(cancel); return Task.CompletedTask; }),
                ("UpdateOrderAsync", (Dorroza.State.Services.UpdateOrder update) => { _stateChanges.Add(update); return Task.CompletedTask; })))
            .AddSingleton(Fake.Of<IState>(("GetOrder", (Guid id) => id == LiveOrder ? Fake.Of<IOrder>(("get_Id", () => LiveOrder)) : null)))
            .AddSingleton(Fake.Of<ISettingsService>(
                ("GetSystemSettings", () => new SystemSettings { AdvanceOrderThreshold = 1 }),
                ("GetThreshold", (int number, bool _) => new Threshold { Number = number, Value = TimeSpan.FromMinutes(30) }),
                ("GetOrderingChannels", () => (IReadOnlyList<OrderingChannel>)[new OrderingChannel { Number = 3, Name = "Drive Thru", Destination = 2 }]),
                ("GetWorkflows", () => (IReadOnlyList<Workflow>)[Burger]),
                ("GetWorkflow", (int _, bool _) => Burger),
                ("GetItems", () => (IReadOnlyList<Item>)[]),
                ("GetItemFormats", () => (IReadOnlyList<ItemFormat>)[]),
                ("GetKeyIngredients", () => (IReadOnlyList<KeyIngredient>)[]),
                ("GetServiceItems", () => (IReadOnlyList<ServiceItem>)[])))
            .AddSingleton(Fake.Of<IMappingComparer>())
            .AddSingleton(_leaderService)
            .AddSingleton(Fake.Of<IExecutionGuardFactory>(("Create", (ExecutionGuardRequirements _) => Fake.Of<IExecutionGuard>())))
            .AddSingleton(Fake.Of<INotificationService>())
            .AddSingleton(Fake.Of<IPeerService>())
            .AddSingleton(Fake.Of<IServerCommunication>(
                ("SubscribeNotification", (Func<object?[], object?>)(args => { _siteHandlers.Add((Delegate)args[0]!); return null; })),
                ("AcknowledgeNotificationAsync", (Func<object?[], object?>)(args => { lock (_acknowledged) _acknowledged.Add(((MessageContext)args[1]!).Id); return Task.FromResult(true); }))))
            .AddSingleton(Fake.Of<IServerConnectionFactory>(("CreateConnection", (AuthorizationType _) => Fake.Of<IServerConnection>())))
            .BuildServiceProvider();

        foreach (var registrar in _provider.GetServices<IRouteRegistrar>())
            registrar.Register(_routes);
    }

    private static NewOrderInternal Order(DateTimeOffset? requestedTime = null) => new()
    {
        Name = "Ada",
        SourceChannelName = "Drive Thru",
        RequestedTime = requestedTime,
        Items = [new NewOrderItem { Name = "Burger", Price = 8.5m, Quantity = 2, Modifiers = [new NewOrderItemModifier { Name = "Cheese", Price = 1, Quantity = 1 }] }]
    };

    [Fact]
    public async Task NewOrderFromTheApiLandsInStateAndABadOneIsRefusedWithItsMessage()
    {
        var accepted = await _routes.PostAsync("orders", Order());

        Assert.Equal(HttpStatusCode.Created, accepted.Code);
        var order = Assert.Single(_stateOrders);
        Assert.Equal((Guid)accepted.Data!, order.Id);
        Assert.Equal(("Ada", 3, false), (order.Name, order.ChannelNumber, order.WasAdvanceOrder));
        var item = Assert.Single(order.Items);
        Assert.Equal(("Burger", 2, 5, false), (item.Name, item.Quantity, item.Workflow, item.Ignored));
        Assert.Equal("Cheese", Assert.Single(item.Modifiers!).Name);

        var bad = Order();
        bad.Items = [];
        var refused = await _routes.PostAsync("orders", bad);
        var unnamed = Order();
        unnamed.Items[0].Modifiers![0].Quantity = 0;

        Assert.Equal((HttpStatusCode.BadRequest, "Items are required."), (refused.Code, refused.Data));
        Assert.Equal("Modifier quantity must be greater than zero.", (await _routes.PostAsync("orders", unnamed)).Data);
        Assert.Single(_stateOrders);
    }

    [Fact]
    public async Task UpdateAndCancelOfALiveOrderReachStateAndAnUnknownOrderIsNotCanceled()
    {
        var updated = await _routes.SendAsync("PATCH orders/{id}", LiveOrder, new Dorroza.Api.Order.UpdateOrder { Table = "12" });
        var canceled = await _routes.SendAsync<object?>("POST orders/{id}/cancel", LiveOrder, null);
        var unknown = await _routes.SendAsync<object?>("POST orders/{id}/cancel", Guid.NewGuid(), null);

        Assert.Equal((HttpStatusCode.NoContent, HttpStatusCode.NoContent, HttpStatusCode.Conflict), (updated.Code, canceled.Code, unknown.Code));
        Assert.Collection(_stateChanges,
            change => Assert.Equal((LiveOrder, "12"), (((Dorroza.State.Services.UpdateOrder)change).Order, ((Dorroza.State.Services.UpdateOrder)change).Table)),
            change => Assert.Equal(LiveOrder, ((CancelOrder)change).Order));
    }

    [Fact]
    public async Task OrderLeftHalfAddedIsRecoveredIntoStateAtStartAndLeavesTheStore()
    {
        var repository = _provider.GetRequiredService<Dorroza.Ordering.Persistence.IOrderingRepository>();
        var translator = _provider.GetRequiredService<Dorroza.Ordering.Api.IApiOrderTranslator>();
        await repository.InitializeAsync(CancellationToken.None);
        var order = translator.ToState(Order(), Guid.NewGuid(), Guid.NewGuid());
        await repository.AddOrderAsync(translator.ToPersistence(order));

        var ordering = _provider.GetRequiredService<IOrderingService>();
        await ordering.InitializeAsync(CancellationToken.None);
        var recovered = await _stateOrderAdded.Task.WaitAsync(TimeSpan.FromSeconds(10));

        Assert.Equal((order.Id, "Ada", "Burger", "Cheese"), (recovered.Id, recovered.Name, recovered.Items[0].Name, recovered.Items[0].Modifiers![0].Name));
        for (var i = 0; i < 50 && (await repository.GetOrdersAsync(CancellationToken.None)).Count > 0; i++)
            await Task.Delay(100);
        Assert.Empty(await repository.GetOrdersAsync(CancellationToken.None));
        await ordering.TerminateAsync();
    }

    [Fact]
    public async Task AdvanceOrderWaitsAndIsReleasedIntoStateWhenItsTimeComes()
    {
        var ordering = _provider.GetRequiredService<IOrderingService>();
        var queued = new TaskCompletionSource<Dorroza.Ordering.AdvanceOrders.AdvanceOrder>(TaskCreationOptions.RunContinuationsAsynchronously);
        _provider.GetRequiredService<IAdvanceOrderChangeNotifier>().Queued += order => queued.TrySetResult(order);
        await ordering.InitializeAsync(CancellationToken.None);

        var accepted = await _routes.PostAsync("orders", Order(requestedTime: _now.AddHours(2)));
        var id = (Guid)accepted.Data!;

        Assert.Empty(_stateOrders);
        var waiting = Assert.Single(ordering.GetAdvanceOrders());
        Assert.Equal((id, "Ada", Dorroza.State.AdvanceOrders.AdvanceOrderStatus.Internal), (waiting.Id, waiting.Name, waiting.Status));

        // Thirty minutes of threshold before the requested time, the order is due.
        _now = _now.AddMinutes(91);
        Fake.Raise(_leaderService, nameof(ILeaderService.IsLeaderChanged), (bool?)true);
        var released = await _stateOrderAdded.Task.WaitAsync(TimeSpan.FromSeconds(10));
        Assert.Equal(id, (await queued.Task.WaitAsync(TimeSpan.FromSeconds(10))).Id);

        Assert.Equal((id, true, "Burger"), (released.Id, released.WasAdvanceOrder, released.Items[0].Name));
        Assert.Empty(ordering.GetAdvanceOrders());
        Assert.Equal(Dorroza.State.AdvanceOrders.AdvanceOrderStatus.Queued, ordering.GetAdvanceOrders(receivedOnly: false).Single().Status);
        await ordering.TerminateAsync();
    }

    [Fact]
    public async Task OrderAndCancelHandedOnBySiteNotificationsReachStateAndAreAcknowledged()
    {
        var ordering = _provider.GetRequiredService<IOrderingService>();
        await ordering.InitializeAsync(CancellationToken.None);
        var (id, submit, cancel) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());

        Notify($$"""
            {"Type":"Dorroza.Api.Order.Notification.Site.SubmitOrderMessage","Id":"{{submit}}","Message":{"Application":"{{Guid.NewGuid()}}","Id":"{{id}}",
             "Timestamp":"2025-03-01T12:00:00+00:00","Order":{"Name":"Ada","SourceChannelName":"Drive Thru","Items":[{"Name":"Burger","Price":8.5,"Quantity":2}] } } }
            """);
        Notify($$"""{"Type":"Dorroza.Api.Order.Notification.Site.CancelOrderMessage","Id":"{{cancel}}","Message":{"Application":"{{Guid.NewGuid()}}","Order":"{{LiveOrder}}","Timestamp":"2025-03-01T12:00:00+00:00"} }""");
        var added = await _stateOrderAdded.Task.WaitAsync(TimeSpan.FromSeconds(10));
        for (var i = 0; i < 50 && _acknowledged.Count < 2; i++)
            await Task.Delay(100);

        Assert.Equal((id, "Ada", 3, "Burger"), (added.Id, added.Name, added.ChannelNumber, added.Items.Single().Name));
        Assert.Equal(LiveOrder, ((CancelOrder)Assert.Single(_stateChanges)).Order);
        Assert.Equivalent(new Guid?[] { submit, cancel }, _acknowledged);
        await ordering.TerminateAsync();
    }

    /// <summary>
    /// A notification as the site sends it, read as the notification service reads it and handed to
    /// the handlers subscribed to its type.
    /// </summary>
    private void Notify(string text)
    {
        var message = new Dorroza.Communication.Server.Notifications.MessageSerializer(NullLogger<Dorroza.Communication.Server.Notifications.NotificationService>.Instance).Deserialize(text, out var id);
        foreach (var handler in _siteHandlers.Where(i => i.GetType().GetGenericArguments()[0] == message.GetType()))
            handler.DynamicInvoke(message, new MessageContext(id));
    }

    [Fact]
    public async Task ThePurgeOfTheFirstOffsetAdvance_ComesBeforeTheOrderingServiceAndFindsTheAdvanceOrderStore()
    {
        var purger = _provider.GetServices<Dorroza.Data.IPurgeTarget>().OfType<Dorroza.Ordering.AdvanceOrders.AdvanceOrderPurger>().Single();

        await purger.PurgeAsync(_now, new Dorroza.Data.PurgeContext(true), CancellationToken.None);

        Assert.Empty(await _provider.GetRequiredService<Dorroza.Ordering.Persistence.IOrderingRepository>().GetAdvanceOrdersAsync(false, CancellationToken.None));
    }

    public void Dispose()
    {
        _provider.Dispose();
        SqliteConnection.ClearAllPools();
        Directory.Delete(_directory, true);
    }

    /// <summary>
    /// Keeps the routes a registrar maps and calls them as the API's request processor does:
    /// validator first, then the handler.
    /// </summary>
    private class RouteCapture : IRouteMapper
    {
        private readonly Dictionary<string, (IValidator? Validator, Delegate Handler)> _routes = [];

        public async Task<Response> PostAsync<TRequest>(string route, TRequest request)
        {
            var (validator, handler) = _routes["POST " + route];
            if (validator?.Validate(request!) is { } message)
                return new Response(HttpStatusCode.BadRequest, message);
            return await ((Func<TRequest, Guid?, CancellationToken, Task<Response>>)handler)(request, Guid.NewGuid(), CancellationToken.None);
        }

        public async Task<Response> SendAsync<TRequest>(string route, Guid id, TRequest request)
        {
            var (validator, handler) = _routes[route];
            var parameters = new Dictionary<string, string> { ["id"] = id.ToString() };
            if (handler is Func<Guid?, IReadOnlyDictionary<string, string>, CancellationToken, Task<Response>> noBody)
                return await noBody(Guid.NewGuid(), parameters, CancellationToken.None);
            if (validator?.Validate(request!) is { } message)
                return new Response(HttpStatusCode.BadRequest, message);
            return await ((Func<TRequest, Guid?, IReadOnlyDictionary<string, string>, CancellationToken, Task<Response>>)handler)(request, Guid.NewGuid(), parameters, CancellationToken.None);
        }

        public void MapPost<TRequest>(string route, ServicePermission permission, IValidator validator, Func<TRequest, Guid?, CancellationToken, Task<Response>> handlerAsync)
            => _routes["POST " + route] = (validator, handlerAsync);
        public void MapPost<TRequest>(string route, ServicePermission permission, IValidator validator, Func<TRequest, Guid?, IReadOnlyDictionary<string, string>, CancellationToken, Task<Response>> handlerAsync)
            => _routes["POST " + route] = (validator, handlerAsync);
        public void MapPost(string route, ServicePermission permission, Func<Guid?, IReadOnlyDictionary<string, string>, CancellationToken, Task<Response>> handlerAsync)
            => _routes["POST " + route] = (null, handlerAsync);
        public void MapPatch<TRequest>(string route, ServicePermission permission, IValidator validator, Func<TRequest, Guid?, CancellationToken, Task<Response>> handlerAsync)
            => _routes["PATCH " + route] = (validator, handlerAsync);
        public void MapPatch<TRequest>(string route, ServicePermission permission, IValidator validator, Func<TRequest, Guid?, IReadOnlyDictionary<string, string>, CancellationToken, Task<Response>> handlerAsync)
            => _routes["PATCH " + route] = (validator, handlerAsync);
        public void MapPatch(string route, ServicePermission permission, Func<Guid?, IReadOnlyDictionary<string, string>, CancellationToken, Task<Response>> handlerAsync)
            => _routes["PATCH " + route] = (null, handlerAsync);
    }
}
