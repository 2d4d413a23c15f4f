using Dorroza.Application;
using Dorroza.Components.Device;
using Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;
using Dorroza.Ordering.State;
using Dorroza.Settings;
using Dorroza.Settings.Site;
using Dorroza.Shell;
using Dorroza.Shell.ButtonFunctions;
using Dorroza.Shell.ButtonFunctions.Handlers.Helpers;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using Dorroza.Shell.Components.Buttons;
using Dorroza.Shell.Dialogs.OrderDetails;
using Dorroza.Shell.Handlers;
using Dorroza.Shell.Models.OrderViews;
using Dorroza.Shell.Monitors;
using Dorroza.Shell.Providers;
using Dorroza.Shell.Resolvers;
using Dorroza.Shell.Services;
using Dorroza.Shell.Services.Modifier;
using Dorroza.Shell.Services.UI;
using Dorroza.Shell.Stations.Make.Dialogs;
using Dorroza.Shell.Stations.Make.MakeItem;
using Dorroza.Shell.Stations.Make.Released;
using Dorroza.Shell.TemporarySettings;
using Dorroza.Shell.TemporarySettings.PanelControls;
using Dorroza.Shell.Utilities;
using Dorroza.Shell.Views.Components.ItemAvailability;
using Dorroza.Shell.Views.Components.PanelControls;
using Dorroza.Shell.Views.Bases;
using Item = Dorroza.Shell.TemporarySettings.Item;
using Dorroza.State;
using Dorroza.State.Changes;
using Dorroza.State.Services;
using Dorroza.State.Commands;
using Dorroza.Tests.State;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.RenderTree;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;
using MudBlazor;
using MudBlazor.Services;

namespace Dorroza.Tests.Shell;

/// <summary>
/// Station and dialog components rendered to HTML over the order state as AddState joins it.
/// </summary>
public class OrderComponentsTests
{
    private sealed class Navigation : NavigationManager
    {
        public Navigation() => Initialize("http://127.0.0.1/", "http://127.0.0.1/");
    }

    /// <summary>
    /// Renders one component and clicks the last button it drew, as the web view does on a tap.
    /// </summary>
    private sealed class ClickRenderer(IServiceProvider services) : Renderer(services, services.GetRequiredService<ILoggerFactory>())
    {
        private ulong _click;

        public override Dispatcher Dispatcher { get; } = Dispatcher.CreateDefault();

        public Task RenderAsync<T>(string name, object value) where T : IComponent => Dispatcher.InvokeAsync(() =>
            RenderRootComponentAsync(AssignRootComponentId(InstantiateComponent(typeof(T))),
                ParameterView.FromDictionary(new Dictionary<string, object?> { [name] = value })));

        public Task ClickAsync() => Dispatcher.InvokeAsync(() => DispatchEventAsync(_click, null, new MouseEventArgs()));

        protected override void HandleException(Exception exception)
        {
        }

        protected override Task UpdateDisplayAsync(in RenderBatch batch)
        {
            foreach (var frame in batch.ReferenceFrames.Array.Take(batch.ReferenceFrames.Count))
                if (frame.FrameType == RenderTreeFrameType.Attribute && frame.AttributeName == "onclick")
                    _click = frame.AttributeEventHandlerId;
            return Task.CompletedTask;
        }
    }

    private static ServiceProvider Services(IState state) => Collection(state).BuildServiceProvider();

    private static ServiceCollection Collection(IState state) => (ServiceCollection)new ServiceCollection()
        .AddLogging()
        .AddSharedServices()
        .AddMudServices()
        .AddSingleton(state)
        .AddSingleton<IRenderCoalescerFactory, RenderCoalescerFactory>()
        .AddSingleton(Fake.Of<ISettingsService>())
        .AddSingleton(Fake.Of<ICurrentDevice>())
        .AddSingleton(Fake.Of<ICurrentStation>())
        .AddSingleton(Fake.Of<IOrderChangeNotifier>())
        .AddSingleton(Fake.Of<IOrderFormatter>())
        .AddSingleton(Fake.Of<IItemFormatResolver>())
        .AddSingleton(Fake.Of<IStartMakeItemHandler>())
        .AddSingleton(Fake.Of<IFinishMakeItemHandler>())
        .AddSingleton<NavigationManager, Navigation>()
        .AddSingleton(Fake.Of<IJSRuntime>());

    /// <summary>
    /// What the shell's views inject through BaseComponent, with the given ordering UI state and
    /// shell settings.
    /// </summary>
    private static ServiceCollection Views(IOrderingUIState ui, Dorroza.Shell.Services.Settings.ISettingsService settings) => (ServiceCollection)Collection(Fake.Of<IState>())
        .AddSingleton(ui)
        .AddSingleton(settings)
        .AddSingleton(Fake.Of<Serilog.ILogger>())
        .AddSingleton(Fake.Of<IUIState>())
        .AddSingleton(Fake.Of<Dorroza.Shell.ButtonFunctions.IButtonFunctionProcessor>())
        .AddSingleton(Fake.Of<IMessageDialogService>())
        .AddSingleton(Fake.Of<IWaitService>());

    private static async Task<(HtmlRenderer Renderer, Func<Task<string>> Html)> RenderAsync<T>(IServiceProvider services, string name, object value)
        where T : IComponent
    {
        var renderer = new HtmlRenderer(services, services.GetRequiredService<ILoggerFactory>());
        var root = await renderer.Dispatcher.InvokeAsync(() =>
            renderer.RenderComponentAsync<T>(ParameterView.FromDictionary(new Dictionary<string, object?> { [name] = value })));
        return (renderer, () => renderer.Dispatcher.InvokeAsync(root.ToHtmlString));
    }

    /// <summary>
    /// What a panel button takes, over a current order the ordering UI state hands out; a test
    /// adds the settings, stock or UI state it needs after these.
    /// </summary>
    private static ServiceCollection ButtonServices(OrderView order) => (ServiceCollection)Views(
            Fake.Of<IOrderingUIState>(("GetCurrentOrderView", () => order)), Fake.Of<Dorroza.Shell.Services.Settings.ISettingsService>())
        .AddSingleton(Fake.Of<IOrderingState>())
        .AddSingleton(Fake.Of<Dorroza.Ordering.Services.IOrderingService>())
        .AddSingleton(Fake.Of<Dorroza.Ordering.User.IUserOrderingService>())
        .AddSingleton(Fake.Of<Dorroza.Ordering.User.IUserOrderingState>())
        .AddSingleton(Fake.Of<IModifierService>())
        .AddSingleton(Fake.Of<IDeviceHost>())
        .AddSingleton(Fake.Of<IValidationHelper>())
        .AddSingleton(Fake.Of<IAccessHelper>());

    [Fact]
    public async Task ReleasedCard_TurnsDarkWithoutItsTimerWhenTheOrderIsCancelled()
    {
        using var harness = new StateHarness();
        var order = StateHarness.NewOrder("Ann");
        harness.Apply(order);
        var item = Assert.Single(harness.State.GetMakeQueue(StateHarness.MakeStation).GetItems());
        harness.Apply(new MakeItemReleaseCommand { Order = order.Id, Item = item.Id, Station = StateHarness.MakeStation });
        await using var services = Services(harness.State);
        var (renderer, html) = await RenderAsync<ReleasedCard>(services, nameof(ReleasedCard.MakeItem), item);
        await using var _ = renderer;
        Assert.Contains("kd-timer-text", await html());

        harness.Apply(new OrderCancelCommand { Order = order.Id });

        for (var i = 0; i < 50 && (await html()).Contains("kd-timer-text"); i++)
            await Task.Delay(100);
        Assert.DoesNotContain("kd-timer-text", await html());
        Assert.Contains("mud-button-filled-dark", await html());
    }

    [Fact]
    public async Task MakeItemCard_ShowsRemoveWhenTheOrderOfAStartedItemIsCancelled()
    {
        using var harness = new StateHarness();
        var order = StateHarness.NewOrder("Ben");
        harness.Apply(order);
        var item = Assert.Single(harness.State.GetMakeQueue(StateHarness.MakeStation).GetItems());
        harness.Apply(new MakeItemReleaseCommand { Order = order.Id, Item = item.Id, Station = StateHarness.MakeStation });
        harness.Apply(new MakeItemStartCommand { Order = order.Id, Item = item.Id, Station = StateHarness.MakeStation });
        await using var services = Collection(harness.State)
            .AddSingleton(Fake.Of<ICurrentDevice>(("get_Settings", () => new DeviceSettings()), ("get_System", () => new SystemSettings())))
            .AddSingleton(Fake.Of<ICurrentStation>(("get_Settings", () => new Dorroza.Settings.Site.Station())))
            .AddSingleton(Fake.Of<IButtonInfoProvider>())
            .AddSingleton(Fake.Of<IDestinationResolver>())
            .AddSingleton(Fake.Of<IActionScheduler>())
            .Configure<PopoverOptions>(o => o.CheckForPopoverProvider = false)
            .BuildServiceProvider();
        var (renderer, html) = await RenderAsync<MakeItemCard>(services, nameof(MakeItemCard.MakeItem), item);
        await using var _ = renderer;
        Assert.DoesNotContain(Dorroza.Shell.Resources.Remove, await html());

        harness.Apply(new OrderCancelCommand { Order = order.Id });

        for (var i = 0; i < 50 && !(await html()).Contains(Dorroza.Shell.Resources.Remove); i++)
            await Task.Delay(100);
        Assert.Contains(Dorroza.Shell.Resources.Remove, await html());
    }

    [Fact]
    public async Task ScaleMonitor_KeepsFullScaleWhenAChangedDeviceHasNoScale()
    {
        using var harness = new StateHarness();
        var scale = new ScaleManager();
        await using var services = Collection(harness.State)
            .AddSingleton(Fake.Of<ICurrentDevice>(("get_Settings", () => new DeviceSettings { Number = 1 })))
            .AddSingleton<IScaleManager>(scale)
            .AddSingleton(Fake.Of<ILayoutService>())
            .BuildServiceProvider();
        await using var renderer = new HtmlRenderer(services, services.GetRequiredService<ILoggerFactory>());
        await renderer.Dispatcher.InvokeAsync(() => renderer.RenderComponentAsync<ScaleMonitor>());

        await renderer.Dispatcher.InvokeAsync(() => Fake.Raise(services.GetRequiredService<ISettingsService>(), nameof(ISettingsService.DeviceChanged), 1));

        Assert.Equal(100, scale.Scale);
    }

    [Fact]
    public async Task DelayButton_SchedulesItsUnlockWhenTheHandlerFails()
    {
        using var harness = new StateHarness();
        List<Action> scheduled = [];
        await using var services = Collection(harness.State)
            .AddSingleton(Fake.Of<IActionScheduler>(("RunAt", (DateTimeOffset time, Action action) => { scheduled.Add(action); return (Guid?)Guid.NewGuid(); })))
            .BuildServiceProvider();
        await using var renderer = new ClickRenderer(services);
        await renderer.RenderAsync<DelayButton>(nameof(DelayButton.OnClick),
            EventCallback.Factory.Create<MouseEventArgs>(this, (Action)(() => throw new InvalidOperationException("printer offline"))));

        await renderer.ClickAsync();

        Assert.Single(scheduled);
    }

    [Fact]
    public async Task Timing_ShowsAnOrderWhoseItemHasNoMakeStep()
    {
        using var harness = new StateHarness();
        harness.Apply(new DayPartSetCommand
        {
            Id = Guid.NewGuid(),
            DayPart = 1,
            Stations = [new StationInfo { Number = 3, Type = StationType.Fulfillment }]
        });
        var order = StateHarness.NewOrder("Drink");
        order.Workflows[0].Steps = [new OrderAddCommand.Step { Number = 1, Station = 3, Duration = 10 }];
        harness.Apply(order);
        await using var services = Services(harness.State);

        var (renderer, html) = await RenderAsync<TimingContainer>(services, nameof(TimingContainer.Order), harness.State.GetOrder(order.Id));
        await using var _ = renderer;

        Assert.Contains(Dorroza.Shell.Resources.AllItemsFinished, await html());
    }

    private sealed class OrderFollower : BaseOrderingComponent
    {
        public TaskCompletionSource Hold { get; } = new();

        public void Follow() => OnParametersSet();

        protected override Task OnOrderChangedAsync() => Hold.Task;
    }

    [Fact]
    public async Task OrderingComponent_TakesAnOrderChangeThatArrivesWhileAnotherWaits()
    {
        var ui = Fake.Of<IOrderingUIState>();
        var follower = new OrderFollower { OrderingUIState = ui };
        follower.Follow();
        var (first, updated, next) = (new OrderView(), new OrderView(), new OrderView());

        Fake.Raise(ui, nameof(IOrderingUIState.CurrentOrderChanged), null, new CurrentOrderChangedEventArgs(first));
        Fake.Raise(ui, nameof(IOrderingUIState.CurrentOrderUpdated), null, new CurrentOrderUpdatedEventArgs(updated, default));
        Fake.Raise(ui, nameof(IOrderingUIState.CurrentOrderChanged), null, new CurrentOrderChangedEventArgs(next));
        follower.Hold.SetResult();

        for (var i = 0; i < 50 && follower.Order != next; i++)
            await Task.Delay(100);
        Assert.Same(next, follower.Order);
    }

    [Fact]
    public async Task MakeItemsDialog_PendingListDropsAnItemStartedElsewhere()
    {
        using var harness = new StateHarness();
        var order = StateHarness.NewOrder("Ann");
        harness.Apply(order);
        var item = Assert.Single(harness.State.GetMakeQueue(StateHarness.MakeStation).GetItems());
        harness.Apply(new MakeItemReleaseCommand { Order = order.Id, Item = item.Id, Station = StateHarness.MakeStation });
        await using var services = Collection(harness.State)
            .AddSingleton(Fake.Of<ICurrentStation>(("get_Settings", () => new Dorroza.Settings.Site.Station { Number = StateHarness.MakeStation })))
            .AddSingleton(Fake.Of<IDialogUtility>())
            .AddSingleton(Fake.Of<IOrderDetailsDialogProvider>())
            .AddSingleton(Fake.Of<IMessageDialogService>())
            .AddSingleton(Fake.Of<IDestinationResolver>())
            .AddSingleton(Fake.Of<IStateService>())
            .AddSingleton(Fake.Of<Dorroza.Shell.Dialogs.Keyboard.IKeyboardService>())
            .AddSingleton(Fake.Of<ISettingsService>(("GetDestinations", () => (IReadOnlyList<Destination>)[])))
            .Configure<PopoverOptions>(o => o.CheckForPopoverProvider = false)
            .BuildServiceProvider();
        var (renderer, html) = await RenderAsync<MudDialogProvider>(services, nameof(MudDialogProvider.FullWidth), true);
        await renderer.Dispatcher.InvokeAsync(() => services.GetRequiredService<IDialogService>().ShowAsync<MakeItemsDialog>("",
            new DialogParameters { [nameof(MakeItemsDialog.Mode)] = MakeItemsDialog.DisplayMode.Pending }));
        await using var _ = renderer;
        // The rows are virtualized, so the toolbar's filtered/total count shows the list.
        Assert.Contains(">1/1<", await html());

        harness.Apply(new MakeItemStartCommand { Order = order.Id, Item = item.Id, Station = StateHarness.MakeStation });

        for (var i = 0; i < 50 && !(await html()).Contains(">0/0<"); i++)
            await Task.Delay(100);
        Assert.Contains(">0/0<", await html());
    }

    [Fact]
    public async Task DeleteButton_IsDisabledOnAnOrderWithNothingToDeleteOrSelected()
    {
        await using var services = ButtonServices(new OrderView()).BuildServiceProvider();

        var (renderer, html) = await RenderAsync<ButtonComponent>(services, nameof(ButtonComponent.Settings), new Button { Function = "Delete", Font = new() });
        await using var _ = renderer;

        Assert.Contains("disabled", await html());
    }

    [Fact]
    public async Task ClearItemMessageButton_StaysEnabledThroughAUIUpdate()
    {
        var order = new OrderView { Items = [new OrderItemView { Id = Guid.NewGuid(), Message = "No ice", Selected = true }] };
        await using var services = ButtonServices(order).BuildServiceProvider();
        var (renderer, html) = await RenderAsync<ButtonComponent>(services, nameof(ButtonComponent.Settings), new Button { Function = "ClearItemMessage", Font = new() });
        await using var _ = renderer;
        Assert.DoesNotContain("disabled", await html());

        await renderer.Dispatcher.InvokeAsync(() => Fake.Raise(services.GetRequiredService<IOrderingUIState>(), nameof(IOrderingUIState.UIUpdated), null, new UIUpdatedEventArgs(UIUpdateType.Quantity)));

        Assert.DoesNotContain("disabled", await html());
    }

    [Fact]
    public async Task OrderItemButton_ComesBackWhenASoldOutItemIsRestocked()
    {
        var id = Guid.NewGuid();
        var stock = new Dorroza.Ordering.State.Item(id);
        await using var services = ButtonServices(new OrderView())
            .AddSingleton(Fake.Of<Dorroza.Shell.Services.Settings.ISettingsService>(("GetItem", (Guid _) => new Item { Id = id, Active = true })))
            .AddSingleton(Fake.Of<IOrderingState>(("GetItem", (Guid _) => (IItem?)stock)))
            .BuildServiceProvider();
        var (renderer, html) = await RenderAsync<ButtonComponent>(services, nameof(ButtonComponent.Settings),
            new Button { Function = "OrderItem", Parameters = new OrderItemParameters { ItemId = id }, Font = new() });
        await using var _ = renderer;
        stock.UpdateQuantityAvailable(0);
        for (var i = 0; i < 50 && !(await html()).Contains("disabled"); i++)
            await Task.Delay(100);
        Assert.Contains("disabled", await html());

        stock.UpdateQuantityAvailable(5);

        for (var i = 0; i < 50 && (await html()).Contains("disabled"); i++)
            await Task.Delay(100);
        Assert.DoesNotContain("disabled", await html());
    }

    [Fact]
    public async Task ModifierCodeButton_MarksTheCodeTheUIStateMakesActive()
    {
        var code = new ModifierCode { Id = Guid.NewGuid() };
        Guid? active = null;
        var order = new OrderView();
        await using var services = ButtonServices(order)
            .AddSingleton(Fake.Of<IOrderingUIState>(("GetCurrentOrderView", () => order), ("get_ModifierCodeId", () => active)))
            .AddSingleton(Fake.Of<Dorroza.Shell.Services.Settings.ISettingsService>(("GetModifierCode", (Guid _) => code)))
            .BuildServiceProvider();
        var (renderer, html) = await RenderAsync<ButtonComponent>(services, nameof(ButtonComponent.Settings),
            new Button { Function = "ModifierCode", Parameters = new ModifierCodeParameters { ModifierCodeId = code.Id }, Font = new() });
        await using var _ = renderer;
        Assert.DoesNotContain("mud-badge-icon", await html());

        active = code.Id;
        // Raised while the renderer is busy, as with a tap, so the button's render waits for its handler.
        await renderer.Dispatcher.InvokeAsync(() => Task.Run(() => Fake.Raise(services.GetRequiredService<IOrderingUIState>(),
            nameof(IOrderingUIState.UIUpdated), null, new UIUpdatedEventArgs(UIUpdateType.ModifierCode))).Wait());

        Assert.Contains("mud-badge-icon", await html());
    }

    [Fact]
    public async Task DynamicModifierButton_DropsTheQuantityOfAnEarlierSelection()
    {
        var (burger, cheese) = (new Item { Id = Guid.NewGuid() }, new Item { Id = Guid.NewGuid(), Name = "Cheese" });
        burger.Ingredients.Add(new Ingredient { ItemId = cheese.Id, Position = 1 });
        var first = new OrderItemView { Id = Guid.NewGuid(), ItemId = burger.Id, Selected = true, Modifiers = [new OrderItemModifierView { ItemId = cheese.Id, Quantity = 3 }] };
        var second = new OrderItemView { Id = Guid.NewGuid(), ItemId = burger.Id };
        var order = new OrderView { Items = [first, second] };
        await using var services = ButtonServices(order)
            .AddSingleton(Fake.Of<Dorroza.Shell.Services.Settings.ISettingsService>(("GetItem", (Guid id) => id == burger.Id ? burger : cheese)))
            .BuildServiceProvider();
        var (renderer, html) = await RenderAsync<ButtonComponent>(services, nameof(ButtonComponent.Settings),
            new Button { Function = "DynamicModifer", Parameters = new DynamicModifierParameters { Position = 1 }, Font = new() });
        await using var _ = renderer;
        Assert.Contains(">3<", await html());

        // Raised while the renderer is busy, as with a tap, so the button's render waits for its handler.
        await renderer.Dispatcher.InvokeAsync(() => Task.Run(() => order.SetItemSelection(second.Id, true, true, true)).Wait());

        Assert.DoesNotContain(">3<", await html());
    }

    [Fact]
    public async Task SetItemMessageButton_DropsTheMessageBadgeOfAnEarlierSelection()
    {
        var (first, second) = (new OrderItemView { Id = Guid.NewGuid(), Message = "No ice", Selected = true }, new OrderItemView { Id = Guid.NewGuid() });
        var order = new OrderView { Items = [first, second] };
        await using var services = ButtonServices(order).BuildServiceProvider();
        var (renderer, html) = await RenderAsync<ButtonComponent>(services, nameof(ButtonComponent.Settings), new Button { Function = "SetItemMessage", Font = new() });
        await using var _ = renderer;
        Assert.Contains("mud-badge-icon", await html());

        // Raised while the renderer is busy, as with a tap, so the button's render waits for its handler.
        await renderer.Dispatcher.InvokeAsync(() => Task.Run(() => order.SetItemSelection(second.Id, true, true, true)).Wait());

        Assert.DoesNotContain("mud-badge-icon", await html());
    }

    [Fact]
    public async Task ToggleOrderTaxExemptButton_DropsItsCheckWhenTheOrderIsTaxedAgain()
    {
        await using var services = ButtonServices(new OrderView { TaxExempt = true }).BuildServiceProvider();
        var (renderer, html) = await RenderAsync<ButtonComponent>(services, nameof(ButtonComponent.Settings), new Button { Function = "ToggleOrderTaxExempt", Font = new() });
        await using var _ = renderer;
        Assert.Contains("mud-badge-icon", await html());

        // Raised while the renderer is busy, as with a tap, so the button's render waits for its handler.
        await renderer.Dispatcher.InvokeAsync(() => Task.Run(() => Fake.Raise(services.GetRequiredService<IOrderingUIState>(),
            nameof(IOrderingUIState.CurrentOrderUpdated), null, new CurrentOrderUpdatedEventArgs(new OrderView(), default))).Wait());

        for (var i = 0; i < 50 && (await html()).Contains("mud-badge-icon"); i++)
            await Task.Delay(100);
        Assert.DoesNotContain("mud-badge-icon", await html());
    }

    [Fact]
    public async Task Label_LeavesOutTheEmployeeWhenNoneIsConfigured()
    {
        await using var services = Views(Fake.Of<IOrderingUIState>(),
            Fake.Of<Dorroza.Shell.Services.Settings.ISettingsService>(("GetEmployees", () => (IReadOnlyList<Dorroza.Settings.Site.Employee>)[]))).BuildServiceProvider();

        var (renderer, html) = await RenderAsync<LabelComponent>(services, nameof(LabelComponent.Settings), new Label { Text = "By %CurrentEmployeeDisplayName%" });
        await using var _ = renderer;

        Assert.Contains(">By </div>", await html());
    }

    [Fact]
    public async Task Label_StopsFollowingTheOrderOnceRemoved()
    {
        var ui = Fake.Of<IOrderingUIState>();
        var reads = 0;
        await using var services = Views(ui,
            Fake.Of<Dorroza.Shell.Services.Settings.ISettingsService>(("GetEmployees", () => { reads++; return (IReadOnlyList<Dorroza.Settings.Site.Employee>)[new Dorroza.Settings.Site.Employee { Name = "Ann" }]; }))).BuildServiceProvider();
        var (renderer, _) = await RenderAsync<LabelComponent>(services, nameof(LabelComponent.Settings), new Label { Text = "%CurrentEmployeeDisplayName%" });
        await renderer.DisposeAsync();
        reads = 0;

        Fake.Raise(ui, nameof(IOrderingUIState.CurrentOrderChanged), null, new CurrentOrderChangedEventArgs(new OrderView()));

        Assert.Equal(0, reads);
    }

    /// <summary>
    /// The dialog without its drawing, whose strings are not in this build.
    /// </summary>
    private sealed class BareItemAvailability : ItemAvailabilityDialogComponent
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
        {
        }
    }

    [Fact]
    public async Task ItemAvailability_LeavesNoHandlerOnItsItemsOnceClosed()
    {
        var id = Guid.NewGuid();
        var handlers = 0;
        var item = Fake.Of<Dorroza.Ordering.State.IItem>(("get_ItemId", () => id),
            ("add_ItemChanged", (EventHandler<Dorroza.Ordering.State.ItemChangedEventArgs> _) => handlers++),
            ("remove_ItemChanged", (EventHandler<Dorroza.Ordering.State.ItemChangedEventArgs> _) => handlers--));
        await using var services = Views(Fake.Of<IOrderingUIState>(),
                Fake.Of<Dorroza.Shell.Services.Settings.ISettingsService>(("GetItems", () => (IReadOnlyList<Dorroza.Shell.TemporarySettings.Item>)[new() { Id = id, Name = "Fries" }])))
            .AddSingleton(Fake.Of<Dorroza.Ordering.State.IOrderingState>(("GetItem", (Guid _) => item)))
            .BuildServiceProvider();
        var renderer = new HtmlRenderer(services, services.GetRequiredService<ILoggerFactory>());
        await renderer.Dispatcher.InvokeAsync(() => renderer.RenderComponentAsync<BareItemAvailability>());
        Assert.Equal(1, handlers);

        await renderer.DisposeAsync();

        Assert.Equal(0, handlers);
    }
}
