using Dorroza.Application;
using Dorroza.Application.Initialization;
using Dorroza.Application.Restart;
using Dorroza.Communication.Server;
using Dorroza.Communication.Server.Activation;
using Dorroza.Communication.Server.Connection;
using Dorroza.Components.Device;
using Dorroza.IO;
using Dorroza.Shell.Calculators;
using Dorroza.Shell.Handlers;
using Dorroza.Shell.Utilities;
using Dorroza.State;
using Dorroza.Tests.Ordering;
using Dorroza.Threading;
using Microsoft.Extensions.Logging.Abstractions;

namespace Dorroza.Tests.Shell;

public class ShellJobTests
{
    [Fact]
    public void ActionableCalculator_SplitsActionableIdsAroundTheVisibleRange()
    {
        var ids = Enumerable.Range(0, 6).Select(_ => Guid.NewGuid()).ToList();
        var actionable = new List<Guid> { ids[0], ids[2], ids[3], ids[5] };
        var calculator = new ActionableCalculator(NullLogger<ActionableCalculator>.Instance);
        List<Guid> left = [], right = [];

        calculator.SetIdsOutsideViewport(ids, actionable, new ActionableScrollInfo([ids[2], ids[3]], false, false), left, right);
        Assert.Equal([ids[0]], left);
        Assert.Equal([ids[5]], right);

        // At the left edge nothing counts as scrolled past on the left.
        calculator.SetIdsOutsideViewport(ids, actionable, new ActionableScrollInfo([ids[3]], true, false), left, right);
        Assert.Empty(left);
        Assert.Equal([ids[5]], right);
    }

    [Fact]
    public void OrderStartable_WaitsForARequestedFinishLaterThanExpected()
    {
        var expected = DateTimeOffset.Now.AddMinutes(5);
        IOrder Requested(DateTimeOffset finish) => Fake.Of<IOrder>(
            ("get_RequestedFinishTime", () => (DateTimeOffset?)finish),
            ("get_ExpectedFinishTime", () => expected));
        var calculator = new OrderStartableCalculator(Fake.Of<IState>());

        Assert.False(calculator.IsStartable(Requested(expected.AddHours(2))));
        Assert.True(calculator.IsStartable(Requested(expected)));
        Assert.True(calculator.IsStartable(Requested(expected.AddMinutes(-10))));
    }

    [Fact]
    public async Task RenderCoalescer_RendersAgainAfterARenderThrewWithARequestQueued()
    {
        var renders = 0;
        var gate = new TaskCompletionSource();
        var coalescer = new RenderCoalescer(async () =>
        {
            if (Interlocked.Increment(ref renders) == 1)
            {
                await gate.Task;
                throw new InvalidOperationException("render failed");
            }
        }, new DebouncerFactory());

        coalescer.RequestRender();
        coalescer.RequestRender();
        gate.SetResult();

        for (var i = 0; i < 50 && renders < 2; i++)
        {
            await Task.Delay(20);
            coalescer.RequestRender();
        }
        Assert.Equal(2, renders);
    }

    private sealed class Device
    {
        public bool Confirmed = true;
        public bool ServerFails;
        public readonly List<string> Done = [];

        public ResetDeviceHandler Handler() => new(
            Fake.Of<IMessageDialogService>(
                ("PromptWarningAsync", (string m, string? t, string? n, string? y) => Task.FromResult(Confirmed)),
                ("PromptErrorAsync", (string m) => { Done.Add("error shown"); return Task.CompletedTask; })),
            Fake.Of<IWaitService>(),
            Fake.Of<IApplicationRestarter>(("RestartAsync", () => { Done.Add("restart"); return Task.CompletedTask; })),
            Fake.Of<ISettingsEditor>(("SetSettingsAsync", (Guid id, int number, CancellationToken token) => { Done.Add($"settings {id} {number}"); return Task.CompletedTask; })),
            Fake.Of<IApplicationDirectories>(("GetDatabase", () => "/db")),
            Fake.Of<IServerCommunication>(("ClearServerRegistrationAsync", () =>
            {
                if (ServerFails)
                    return Task.FromException(new ServerCommunicationException(ServerResult.Error, "down"));
                Done.Add("registration cleared");
                return Task.CompletedTask;
            })),
            Fake.Of<IInitializationService>(("TerminateServicesAsync", () => { Done.Add("terminated"); return Task.CompletedTask; })),
            Fake.Of<IFileSystem>(
                ("EnumerateFiles", (string path, string pattern) => pattern == "*.db" ? new[] { path + "/state.db", path + "/system.db" } : []),
                ("DeleteFile", (string path) => Done.Add("deleted " + path))),
            NullLogger<ResetDeviceHandler>.Instance);
    }

    [Fact]
    public async Task ResetDevice_ClearsRegistrationDeletesDatabasesResetsSettingsAndRestarts()
    {
        var device = new Device();

        Assert.True(await device.Handler().ResetDeviceAsync(clearServerRegistration: true));

        Assert.Equal(
            ["registration cleared", "terminated", "deleted /db/state.db", "deleted /db/system.db", $"settings {Guid.Empty} 0", "restart"],
            device.Done);
    }

    [Fact]
    public async Task ResetDevice_TouchesNothingWhenDeclinedOrTheServerFails()
    {
        var declined = new Device { Confirmed = false };
        Assert.False(await declined.Handler().ResetDeviceAsync(clearServerRegistration: true));
        Assert.Empty(declined.Done);

        var offline = new Device { ServerFails = true };
        Assert.False(await offline.Handler().ResetDeviceAsync(clearServerRegistration: true));
        Assert.Equal(["error shown"], offline.Done);
    }
}
