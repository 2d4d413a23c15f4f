using System.Net;
using System.Net.Sockets;
using System.Text;
using Dorroza.Application;
using Dorroza.Communication;
using Dorroza.Communication.Peer.Leadership;
using Dorroza.Communication.Peer.Notifications;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Persistence;
using Dorroza.Printing;
using Dorroza.Printing.Documents;
using Dorroza.Printing.Documents.Failures;
using Dorroza.Printing.Epson;
using Dorroza.Printing.Persistence;
using Dorroza.Printing.Processing;
using Dorroza.Printing.Processing.Notifications;
using Dorroza.Printing.Status;
using Dorroza.Printing.Virtual;
using Dorroza.Settings;
using Dorroza.Settings.Site;
using Dorroza.State;
using Dorroza.State.Services;
using Microsoft.Extensions.DependencyInjection;
using Printer = Dorroza.Settings.Site.Printer;

namespace Dorroza.Tests.Printing;

public class PrintingTests : IDisposable
{
    private const int HostDevice = 1;
    private readonly string _directory = Directory.CreateTempSubdirectory("printing").FullName;
    private readonly Dictionary<int, IPEndpoint> _endpoints = [];

    public void Dispose() => Directory.Delete(_directory, true);

    /// <summary>
    /// The program's printing registrations, with this device's settings and its peers standing in.
    /// </summary>
    private ServiceProvider CreateProvider(params Printer[] printers) => CreateProvider(Fake<INotificationService>.With(), printers);

    private ServiceProvider CreateProvider(INotificationService notifications, params Printer[] printers)
    {
        var settings = Fake<ISettingsService>.With(
            (nameof(ISettingsService.GetPrinter), a => printers.FirstOrDefault(i => i.Number == (int)a[0]!)),
            (nameof(ISettingsService.GetPrinters), a => printers.Where(i => a.Length == 0 || i.Device == (int)a[0]!).ToList()),
            (nameof(ISettingsService.GetIPEndpoint), a => _endpoints.GetValueOrDefault((int)a[0]!)),
            (nameof(ISettingsService.GetDevice), a => new DeviceSettings { Number = (int)a[0]! }),
            (nameof(ISettingsService.GetStation), a => new Dorroza.Settings.Site.Station { Number = (int)a[0]!, Printer = printers[0].Number, PrintTemplate = 7 }),
            (nameof(ISettingsService.GetPrintTemplate), _ => new PrintTemplate { Number = 7, Body = ExpoTemplate }),
            (nameof(ISettingsService.GetSystemSettings), _ => new SystemSettings { FailedOrderPrinter = printers[0].Number }));
        return new ServiceCollection()
            .AddLogging()
            .AddSharedServices()
            .AddDatabase()
            .AddPrinting()
            .AddEpsonPrinting()
            .AddVirtualPrinting()
            .AddPrintDocuments()
            .AddSingleton(Fake<IStateService>.With())
            .AddSingleton(settings)
            .AddSingleton(Fake<IDeviceHostConfigProperties>.With((nameof(IDeviceHostConfigProperties.Number), _ => HostDevice)))
            .AddSingleton(Fake<IApplicationDirectories>.With((nameof(IApplicationDirectories.GetDatabase), _ => _directory)))
            .AddSingleton(notifications)
            .AddSingleton(Fake<ILeaderService>.With())
            .AddSingleton(Fake<IPeerService>.With())
            .AddSingleton(Fake<ICommunicationStatus>.With())
            .AddSingleton(Fake<Dorroza.Net.Http.IHttpClientFactory>.With())
            .BuildServiceProvider();
    }

    private const string ExpoTemplate =
        "<Body><Line><Text>Order {OrderName}</Text></Line>" +
        "<Items><Item><Line><Text>{ItemQuantity} x {ItemName}</Text></Line></Item></Items><Cut/></Body>";

    /// <summary>
    /// An Epson printer of this device whose endpoint setting points at 127.0.0.1 and the port.
    /// </summary>
    private Printer Epson(int number, int port)
    {
        _endpoints[number] = new IPEndpoint { Number = number, IPAddress = IPAddress.Loopback, Port = port };
        return new() { Number = number, Name = $"Printer {number}", Type = PrinterType.Epson, Device = HostDevice, IPEndpoint = number };
    }

    private static Printer Virtual(int number) =>
        new() { Number = number, Name = $"Printer {number}", Type = PrinterType.Virtual, Device = HostDevice };

    private static Document Ticket(string text) =>
        new() { Lines = [new Line { Blocks = [new TextBlock { Text = text }] }, new Line { Cut = Cut.Full }] };

    [Fact]
    public async Task ExpoTicket_ReachesTheEpsonPrinterAsEscPos()
    {
        using var device = new EpsonDevice();
        await using var provider = CreateProvider(Epson(1, device.Port));
        var printing = provider.GetRequiredService<IPrintingService>();
        await printing.InitializeAsync(CancellationToken.None);
        var item = Fake<IOrderItem>.With(
            (nameof(IOrderItem.Id), _ => Guid.NewGuid()), (nameof(IOrderItem.Name), _ => "Burger"), (nameof(IOrderItem.Quantity), _ => 2));
        var order = Fake<IOrder>.With(
            (nameof(IOrder.Id), _ => Guid.NewGuid()), (nameof(IOrder.Name), _ => "42"), (nameof(IOrder.Items), _ => new List<IOrderItem> { item }));
        var expoOrder = Fake<IExpoOrder>.With(
            (nameof(IExpoOrder.Id), _ => Guid.NewGuid()), (nameof(IExpoOrder.Order), _ => order), (nameof(IExpoOrder.Station), _ => 5));

        await provider.GetRequiredService<IExpoOrderPrinter>().PrintAsync(expoOrder);

        var received = Encoding.ASCII.GetString(await device.WaitForAsync([0x1D, 0x56]));
        Assert.Contains("Order 42", received);
        Assert.Contains("2 x Burger", received);
        Assert.Equal(PrinterStatus.Normal, printing.GetPrinterStatus(1));
        await printing.TerminateAsync();
    }

    [Fact]
    public async Task FailedOrder_PrintsEachItemsQuantityApartFromItsName()
    {
        await using var provider = CreateProvider(Virtual(1));
        var printing = provider.GetRequiredService<IPrintingService>();
        var printed = new TaskCompletionSource<Document>(TaskCreationOptions.RunContinuationsAsynchronously);
        provider.GetRequiredService<IVirtualPrinterNotifier>().Printed += args => printed.TrySetResult(args.Document);
        await printing.InitializeAsync(CancellationToken.None);

        await provider.GetRequiredService<IFailedOrderPrinter>().PrintAsync(new NewOrder
        {
            Id = Guid.NewGuid(), Name = "42", Items = [new NewItem { Name = "Fries", Quantity = 2, Modifiers = [] }]
        });

        var lines = (await printed.Task.WaitAsync(TimeSpan.FromSeconds(20))).Lines
            .Select(i => string.Concat(i.Blocks?.Select(b => b.Text) ?? []).Trim());
        Assert.Contains("2 Fries", lines);
        await printing.TerminateAsync();
    }

    [Fact]
    public async Task JobAddedWhileAQueuedJobLeavesDuringAPass_IsPrinted()
    {
        await using var provider = CreateProvider(Virtual(1));
        var printing = provider.GetRequiredService<IPrintingService>();
        var queue = provider.GetRequiredService<IPrintQueueProcessor>();
        var repository = provider.GetRequiredService<IPrintRepository>();
        PrintJob Job(string text) => new() { Id = Guid.NewGuid(), Document = Ticket(text), Printer = 1, Time = DateTimeOffset.Now };
        var (first, second, later) = (Job("first"), Job("second"), Job("later"));
        // Both jobs are restored from storage, so one pass attempts them together.
        await repository.InitializeAsync(CancellationToken.None);
        await repository.AddPrintAsync(first);
        await repository.AddPrintAsync(second);
        var printedLater = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        provider.GetRequiredService<IVirtualPrinterNotifier>().Printed += args =>
        {
            switch (args.Document.Lines[0].Blocks![0].Text)
            {
                // While the pass prints, the second job leaves the queue, as rerouting takes it,
                // and a new job arrives.
                case "first":
                    queue.RemoveAsync(queue.GetQueuedJobs().Single(i => i.Id == second.Id)).GetAwaiter().GetResult();
                    queue.AddAsync(later).GetAwaiter().GetResult();
                    break;
                case "later":
                    printedLater.TrySetResult();
                    break;
            }
        };

        await printing.InitializeAsync(CancellationToken.None);

        await printedLater.Task.WaitAsync(TimeSpan.FromSeconds(20));
        await printing.TerminateAsync();
    }

    [Fact]
    public async Task PrinterStatus_IsReadBackForAPrinterThatDoesNotAnswer()
    {
        using var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        await using var provider = CreateProvider(Epson(3, port));
        var printing = provider.GetRequiredService<IPrintingService>();
        var changed = new TaskCompletionSource<PrinterStatusChange>(TaskCreationOptions.RunContinuationsAsynchronously);
        printing.PrinterStatusChanged += change => changed.TrySetResult(change);

        await printing.InitializeAsync(CancellationToken.None);

        Assert.Equal(new PrinterStatusChange(3, PrinterStatus.NotReachable), await changed.Task.WaitAsync(TimeSpan.FromSeconds(20)));
        Assert.Equal(PrinterStatus.NotReachable, printing.GetPrinterStatus(3));
        await printing.TerminateAsync();
    }

    [Fact]
    public async Task PrinterChangesProcessedOnTwoThreads_LeaveThePrinterInPlace()
    {
        await using var provider = CreateProvider(Epson(1, 9));
        var jobPrinter = provider.GetRequiredService<IPrintJobPrinter>();
        jobPrinter.Initialize();

        // A change is taken up by the print queue's pass and by a profile notification alike.
        await Task.WhenAll(Enumerable.Range(0, 2).Select(_ => Task.Run(() =>
        {
            for (var i = 0; i < 20000; i++)
            {
                jobPrinter.OnPrinterChanged(1);
                jobPrinter.GetPrinters();
            }
        })));

        Assert.Equal([1], jobPrinter.GetPrinterNumbers());
    }

    [Fact]
    public async Task VirtualPrinterChanged_IsBuiltAgain()
    {
        await using var provider = CreateProvider(Virtual(1));
        var jobPrinter = provider.GetRequiredService<IPrintJobPrinter>();
        jobPrinter.Initialize();

        jobPrinter.OnPrinterChanged(1);

        Assert.Equal(1, Assert.Single(jobPrinter.GetPrinters()).Number);
    }

    [Fact]
    public async Task EpsonPrintsAfterAFailedOne_KeepTheModelsReverseCommand()
    {
        using var device = new EpsonDevice();
        var setting = Epson(1, device.Port);
        await using var provider = CreateProvider(setting);
        using var printer = provider.GetServices<Dorroza.Printing.Printer.IPrinterFactory>().Single(i => i.CanCreate(setting)).CreatePrinter(setting, _endpoints[1]);
        // Printing before the connection is open fails, so the next print resets the printer.
        await Assert.ThrowsAnyAsync<Exception>(() => printer.PrintAsync(Ticket("lost"), CancellationToken.None));
        await printer.ConnectAsync(CancellationToken.None);

        // As a job is printed: the status check identifies the model, then the document is sent.
        await printer.GetStatusAsync(CancellationToken.None);
        await printer.PrintAsync(Ticket("first"), CancellationToken.None);
        await printer.GetStatusAsync(CancellationToken.None);
        await printer.PrintAsync(new Document { Lines = [new Line { Blocks = [new TextBlock { Text = "second", Reverse = true }] }] }, CancellationToken.None);

        Assert.True((await device.WaitForAsync(Encoding.ASCII.GetBytes("second"))).AsSpan().IndexOf([(byte)0x1D, (byte)0x42, (byte)0x01]) >= 0);
    }

    [Fact]
    public async Task EpsonTextLargerThanDouble_IsSentItsCharacterSize()
    {
        using var device = new EpsonDevice();
        var setting = Epson(1, device.Port);
        await using var provider = CreateProvider(setting);
        using var printer = provider.GetServices<Dorroza.Printing.Printer.IPrinterFactory>().Single(i => i.CanCreate(setting)).CreatePrinter(setting, _endpoints[1]);
        await printer.ConnectAsync(CancellationToken.None);
        await printer.GetStatusAsync(CancellationToken.None);

        await printer.PrintAsync(new Document { Lines = [new Line { Blocks = [new TextBlock { Text = "big", Height = 3, Width = 3 }] }] }, CancellationToken.None);

        Assert.True((await device.WaitForAsync(Encoding.ASCII.GetBytes("big"))).AsSpan().IndexOf([(byte)0x1D, (byte)0x21, (byte)0x22]) >= 0);
    }

    [Fact]
    public async Task Reroute_SendsJobsToTheTargetPrinterUntilDeleted()
    {
        await using var provider = CreateProvider(Virtual(1), Virtual(2));
        var printing = provider.GetRequiredService<IPrintingService>();
        var printed = new List<string?>();
        var next = new SemaphoreSlim(0);
        provider.GetRequiredService<IVirtualPrinterNotifier>().Printed += args => { lock (printed) printed.Add(args.PrinterName); next.Release(); };
        await printing.InitializeAsync(CancellationToken.None);

        Assert.True(await printing.AddRerouteAsync(1, 2));
        Assert.False(await printing.AddRerouteAsync(2, 1));
        await printing.RouteAsync(Ticket("rerouted"), 1);
        Assert.True(await next.WaitAsync(TimeSpan.FromSeconds(20)));

        await printing.DeleteRerouteAsync(1);
        await printing.RouteAsync(Ticket("back"), 1);
        Assert.True(await next.WaitAsync(TimeSpan.FromSeconds(20)));

        Assert.Equal(["Printer 2", "Printer 1"], printed);
        Assert.Empty(printing.GetAllReroutes());
        await printing.TerminateAsync();
    }

    [Fact]
    public async Task RerouteFromAPeer_IsTakenOnlyWhenNewer()
    {
        var subscribed = new List<Delegate>();
        var notifications = Fake<INotificationService>.With((nameof(INotificationService.Subscribe), a => { subscribed.Add((Delegate)a[0]!); return null; }));
        await using var provider = CreateProvider(notifications, Virtual(1), Virtual(2));
        var printing = provider.GetRequiredService<IPrintingService>();
        await printing.InitializeAsync(CancellationToken.None);
        var received = subscribed.OfType<Action<RerouteChangedMessage>>().Single();
        var updated = DateTimeOffset.Now;

        received(new RerouteChangedMessage(1, 2, updated));
        for (var i = 0; i < 100 && printing.GetAllReroutes().Count == 0; i++)
            await Task.Delay(100);
        received(new RerouteChangedMessage(1, null, updated.AddMinutes(-1)));
        await Task.Delay(500);

        var rerouting = Assert.Single(printing.GetAllReroutes());
        Assert.Equal((1, 2), (rerouting.Source, rerouting.Target));
        await printing.TerminateAsync();
    }

    /// <summary>
    /// Stand-in for an Epson printer on 127.0.0.1: answers the status and printer information
    /// requests and keeps every byte it receives.
    /// </summary>
    private sealed class EpsonDevice : IDisposable
    {
        private readonly TcpListener _listener = new(IPAddress.Loopback, 0);
        private readonly List<byte> _received = [];
        private readonly CancellationTokenSource _stop = new();

        public EpsonDevice()
        {
            _listener.Start();
            _ = ServeAsync();
        }

        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

        public void Dispose()
        {
            _stop.Cancel();
            _listener.Stop();
        }

        public async Task<byte[]> WaitForAsync(byte[] sequence)
        {
            for (var i = 0; i < 200; i++)
            {
                lock (_received)
                    if (_received.ToArray().AsSpan().IndexOf(sequence) >= 0)
                        return [.. _received];
                await Task.Delay(100);
            }
            throw new TimeoutException();
        }

        private async Task ServeAsync()
        {
            while (!_stop.IsCancellationRequested)
            {
                using var client = await _listener.AcceptTcpClientAsync(_stop.Token);
                var stream = client.GetStream();
                var buffer = new byte[4096];
                int count;
                while ((count = await stream.ReadAsync(buffer, _stop.Token)) > 0)
                {
                    lock (_received)
                        _received.AddRange(buffer[..count]);
                    for (var i = 0; i + 2 < count; i++)
                    {
                        byte[]? reply = (buffer[i], buffer[i + 1], buffer[i + 2]) switch
                        {
                            (0x10, 0x04, 0x01) => [0x16],
                            (0x1D, 0x49, 65) => Information("30.01"),
                            (0x1D, 0x49, 66) => Information("EPSON"),
                            (0x1D, 0x49, 67) => Information("TM-T88V"),
                            _ => null
                        };
                        if (reply is not null)
                            await stream.WriteAsync(reply, _stop.Token);
                    }
                }
            }
        }

        private static byte[] Information(string value) => [0x5F, .. Encoding.ASCII.GetBytes(value), 0x00];
    }
}
