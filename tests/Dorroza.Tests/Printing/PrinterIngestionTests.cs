using System.Net;
using System.Net.Sockets;
using System.Text;
using Dorroza.Api.Order;
using Dorroza.Application;
using Dorroza.Communication;
using Dorroza.Ingestion;
using Dorroza.Ingestion.Printer;
using Dorroza.Ingestion.Printer.Generation;
using Dorroza.Ingestion.Printer.Processing;
using Dorroza.Ordering;
using Dorroza.Persistence;
using Dorroza.Printing;
using Dorroza.Printing.Documents;
using Dorroza.Printing.Templates.Parsing;
using Dorroza.Settings;
using Dorroza.Settings.Integrations.System;
using Dorroza.Settings.Site;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Tests.Printing;

public class PrinterIngestionTests : IDisposable
{
    private const int HostDevice = 1;
    private const string Template =
        "<Body><Line><Text>Order {OrderName}</Text></Line>" +
        "<Items><Item><Line><Text>{ItemQuantity} {ItemName}</Text></Line></Item></Items></Body>";
    private readonly string _directory = Directory.CreateTempSubdirectory("ingestion").FullName;
    private int _orderCount;

    public void Dispose() => Directory.Delete(_directory, true);

    [Fact]
    public async Task TicketPrintedToTheIngestionPort_BecomesAnOrderAndAMismatchIsReported()
    {
        var application = Guid.NewGuid();
        var ordered = new TaskCompletionSource<(NewOrderInternal Order, Guid Application)>(TaskCreationOptions.RunContinuationsAsynchronously);
        await using var provider = Build(application, ordered, Fake<ICommunicationStatus>.With());
        var ingestor = provider.GetServices<IIngestor>().Single();
        var failed = new TaskCompletionSource<IIngestionFailure>(TaskCreationOptions.RunContinuationsAsynchronously);
        ingestor.IngestionFailed += failure => failed.TrySetResult(failure);
        await ingestor.InitializeAsync(CancellationToken.None);
        // The document processor loads the stored documents as it starts; a ticket stored before
        // that would be loaded a second time, so the ticket is sent once it has started.
        await Task.Delay(2000);

        using (var client = new TcpClient())
        {
            // The listener starts in the background, so the first attempts may come too early.
            for (var attempt = 0; !client.Connected; attempt++)
            {
                try { await client.ConnectAsync(IPAddress.Loopback, 9100); }
                catch (SocketException) when (attempt < 50) { await Task.Delay(100); }
            }
            byte[] ticket =
            [
                0x1B, 0x40, .. Encoding.ASCII.GetBytes("Hello\n"), 0x1D, 0x56, 0x41, 0x00,
                0x1B, 0x40, .. Encoding.ASCII.GetBytes("Order 42\n2 Burger\n"), 0x1D, 0x56, 0x41, 0x00
            ];
            await client.GetStream().WriteAsync(ticket);
        }

        var failure = Assert.IsType<PrinterIngestionFailure>(await failed.Task.WaitAsync(TimeSpan.FromSeconds(20)));
        Assert.Equal(PrinterIngestionFailureReason.TemplateMismatch, failure.Reason);
        Assert.Equal("Hello", Assert.Single(failure.Document.Lines[0].Blocks!).Text);
        var (order, source) = await ordered.Task.WaitAsync(TimeSpan.FromSeconds(20));
        Assert.Equal(application, source);
        Assert.Equal("42", order.Name);
        var item = Assert.Single(order.Items!);
        Assert.Equal(("Burger", 2), (item.Name, item.Quantity));
        await ingestor.TerminateAsync();
    }

    [Fact]
    public async Task TicketWithAQRCode_BecomesTheOrderWithoutTheCodesBytes()
    {
        var ordered = new TaskCompletionSource<(NewOrderInternal Order, Guid Application)>(TaskCreationOptions.RunContinuationsAsynchronously);
        await using var provider = Build(Guid.NewGuid(), ordered, Fake<ICommunicationStatus>.With());
        var ingestor = provider.GetServices<IIngestor>().Single();
        var failed = new TaskCompletionSource<IIngestionFailure>(TaskCreationOptions.RunContinuationsAsynchronously);
        ingestor.IngestionFailed += failure => failed.TrySetResult(failure);
        await ingestor.InitializeAsync(CancellationToken.None);
        await Task.Delay(2000);

        using (var client = await ConnectAsync())
        {
            // The QR code as an Epson point of sale sends it: model, size, error correction, the
            // stored data and the print function.
            byte[] ticket =
            [
                0x1B, 0x40, .. Encoding.ASCII.GetBytes("Order 42\n2 Burger\n"),
                0x1D, 0x28, 0x6B, 0x04, 0x00, 0x31, 0x41, 0x32, 0x00,
                0x1D, 0x28, 0x6B, 0x03, 0x00, 0x31, 0x43, 0x06,
                0x1D, 0x28, 0x6B, 0x03, 0x00, 0x31, 0x45, 0x33,
                0x1D, 0x28, 0x6B, 0x0B, 0x00, 0x31, 0x50, 0x30, .. Encoding.ASCII.GetBytes("order=42"),
                0x1D, 0x28, 0x6B, 0x03, 0x00, 0x31, 0x51, 0x30,
                0x1D, 0x56, 0x41, 0x00
            ];
            await client.GetStream().WriteAsync(ticket);
        }

        await Task.WhenAny(ordered.Task, failed.Task).WaitAsync(TimeSpan.FromSeconds(20));
        Assert.False(failed.Task.IsCompleted);
        var item = Assert.Single((await ordered.Task).Order.Items!);
        Assert.Equal(("Burger", 2), (item.Name, item.Quantity));
        await ingestor.TerminateAsync();
    }

    [Fact]
    public async Task CommandCompletedAfterTheReceiveBufferFilled_EndsTheTicket()
    {
        var ordered = new TaskCompletionSource<(NewOrderInternal Order, Guid Application)>(TaskCreationOptions.RunContinuationsAsynchronously);
        await using var provider = Build(Guid.NewGuid(), ordered, Fake<ICommunicationStatus>.With());
        var ingestor = provider.GetServices<IIngestor>().Single();
        await ingestor.InitializeAsync(CancellationToken.None);
        await Task.Delay(2000);

        using (var client = await ConnectAsync())
        {
            // 1024 bytes, the size of the receive buffer, that end inside the cut command; the
            // cut's mode follows a moment later.
            byte[] start =
            [
                .. Enumerable.Repeat<byte[]>([0x1B, 0x40], 502).SelectMany(i => i),
                .. Encoding.ASCII.GetBytes("Order 42\n2 Burger\n"), 0x1D, 0x56
            ];
            Assert.Equal(1024, start.Length);
            await client.GetStream().WriteAsync(start);
            await Task.Delay(500);
            await client.GetStream().WriteAsync(new byte[] { 0x41, 0x00 });

            var (order, _) = await ordered.Task.WaitAsync(TimeSpan.FromSeconds(20));
            Assert.Equal("42", order.Name);
        }

        await ingestor.TerminateAsync();
    }

    [Fact]
    public async Task DocumentQueuedAsTheProcessorStarts_BecomesOneOrder()
    {
        var ordered = new TaskCompletionSource<(NewOrderInternal Order, Guid Application)>(TaskCreationOptions.RunContinuationsAsynchronously);
        await using var provider = Build(Guid.NewGuid(), ordered, Fake<ICommunicationStatus>.With());
        var ingestor = provider.GetServices<IIngestor>().Single();
        await ingestor.InitializeAsync(CancellationToken.None);
        var processor = provider.GetRequiredService<IDocumentProcessor>();

        processor.Stop();
        processor.Queue(new Document { Lines = [Text("Order 42"), Text("2 Burger")] });
        processor.Start();

        await ordered.Task.WaitAsync(TimeSpan.FromSeconds(20));
        await Task.Delay(1000);
        Assert.Equal(1, _orderCount);
        await ingestor.TerminateAsync();
    }

    [Fact]
    public async Task ModifierOutdentedBySeveralLevels_IsNestedUnderItsOwnParent()
    {
        var template =
            "<Body><Line><Text>Order {OrderName}</Text></Line><Items><Item><Line><Text>{ItemQuantity} {ItemName}</Text></Line>" +
            "<Modifiers><Modifier><Line><Text>{ModifierName}</Text></Line></Modifier></Modifiers></Item></Items></Body>";
        var document = new Document
        {
            Lines = [Text("Order 42"), Text("2 Burger"), Text("  Cheese"), Text("    Extra"), Text("      Lots"), Text("  Bacon")]
        };

        var order = await GenerateAsync(template, document);

        var modifiers = Assert.Single(order.Items!).Modifiers!;
        Assert.Equal(["Cheese", "Bacon"], modifiers.Select(i => i.Name));
        Assert.Equal("Extra", Assert.Single(modifiers[0].Modifiers!).Name);
    }

    [Fact]
    public async Task ItemWithAFeedBeforeItsModifiers_BecomesTheItemWithItsModifiers()
    {
        var template =
            "<Body><Line><Text>Order {OrderName}</Text></Line><Items><Item><Line><Text>{ItemQuantity} {ItemName}</Text></Line><Feed/>" +
            "<Modifiers><Modifier><Line><Text>{ModifierName}</Text></Line></Modifier></Modifiers></Item></Items></Body>";
        var document = new Document { Lines = [Text("Order 42"), Text("2 Burger"), new Line { Feed = 1 }, Text("  Cheese")] };

        var order = await GenerateAsync(template, document);

        var item = Assert.Single(order.Items!);
        Assert.Equal(("Burger", "Cheese"), (item.Name, Assert.Single(item.Modifiers!).Name));
    }

    [Fact]
    public async Task ItemWithoutTheOptionalLineThatStartedTheItemBeforeIt_IsAnItemOfItsOwn()
    {
        var template =
            "<Body><Line><Text>Order {OrderName}</Text></Line><Items><Item><Line Optional=\"true\"><Text>Seat {ItemGuest}</Text></Line>" +
            "<Line><Text>{ItemQuantity} {ItemName}</Text></Line></Item></Items></Body>";
        var document = new Document { Lines = [Text("Order 42"), Text("Seat 1"), Text("2 Burger"), Text("1 Fries")] };

        var order = await GenerateAsync(template, document);

        Assert.Equal(["Burger", "Fries"], order.Items!.Select(i => i.Name));
    }

    [Fact]
    public async Task LineStartingWithItsFill_BecomesTheOrder()
    {
        var template =
            "<Body><Line><Fill>*</Fill><Text>Order {OrderName}</Text></Line>" +
            "<Items><Item><Line><Text>{ItemQuantity} {ItemName}</Text></Line></Item></Items></Body>";
        var document = new Document { Lines = [Text("***Order 42"), Text("2 Burger")] };

        var order = await GenerateAsync(template, document);

        Assert.Equal(("42", "Burger"), (order.Name, Assert.Single(order.Items!).Name));
    }

    [Fact]
    public async Task DiscoveryQueries_AreAnsweredWithTheDeviceAddressAndTheTicketConnectionsClient()
    {
        var address = IPAddress.Parse("192.0.2.10");
        await using var provider = Build(Guid.NewGuid(), new(), Fake<ICommunicationStatus>.With(
            (nameof(ICommunicationStatus.IsNetworkAvailable), _ => true),
            (nameof(ICommunicationStatus.LocalIPAddresses), _ => new List<IPAddress> { address })));
        var ingestor = provider.GetServices<IIngestor>().Single();
        await ingestor.InitializeAsync(CancellationToken.None);
        using var udp = new UdpClient();
        udp.Connect(IPAddress.Loopback, 3289);

        async Task<byte[]> QueryAsync(byte function)
        {
            byte[] query = [.. Encoding.ASCII.GetBytes("EPSONQ"), 0x03, 0x00, 0x00, function, 0x00, 0x00, 0x00, 0x00];
            // The listener starts in the background, so the first queries may come too early.
            for (var attempt = 0; ; attempt++)
            {
                try
                {
                    await udp.SendAsync(query);
                    return (await udp.ReceiveAsync().WaitAsync(TimeSpan.FromMilliseconds(500))).Buffer;
                }
                catch (Exception e) when (e is SocketException or TimeoutException && attempt < 50) { }
            }
        }

        byte[] Reply(byte function, ushort result, params byte[] data) =>
            [.. Encoding.ASCII.GetBytes("EPSONq"), 0x03, 0x00, 0x00, function, (byte)(result >> 8), (byte)result, 0x00, (byte)data.Length, .. data];

        Assert.Equal(Reply(0x00, 0, [.. address.GetAddressBytes()]), await QueryAsync(0x00));
        Assert.Equal(Reply(0x10, 0, 0, 0, 0, 0, 0), await QueryAsync(0x10));
        Assert.Equal(Reply(0x20, 0xFFFF), await QueryAsync(0x20));

        using (var client = new TcpClient())
        {
            for (var attempt = 0; !client.Connected; attempt++)
            {
                try { await client.ConnectAsync(IPAddress.Loopback, 9100); }
                catch (SocketException) when (attempt < 50) { await Task.Delay(100); }
            }
            // The connection is served in the background once it is accepted.
            var status = await QueryAsync(0x10);
            for (var attempt = 0; status[14] == 0 && attempt < 50; attempt++)
            {
                await Task.Delay(100);
                status = await QueryAsync(0x10);
            }
            Assert.Equal(Reply(0x10, 0, 1, 127, 0, 0, 1), status);
        }

        await ingestor.TerminateAsync();
    }

    private static Line Text(string text) => new() { Blocks = [new TextBlock { Text = text }] };

    /// <summary>
    /// Generates the order of a document through the template body, as printer ingestion does.
    /// </summary>
    private async Task<NewOrderInternal> GenerateAsync(string template, Document document)
    {
        await using var provider = Build(Guid.NewGuid(), new(), Fake<ICommunicationStatus>.With());
        var body = provider.GetRequiredService<IPrintTemplateBodyParser>().Parse(template);
        return provider.GetRequiredService<IOrderGeneratorFactory>().CreateGenerator(document, body).Generate();
    }

    private static async Task<TcpClient> ConnectAsync()
    {
        var client = new TcpClient();
        // The listener starts in the background, so the first attempts may come too early.
        for (var attempt = 0; !client.Connected; attempt++)
        {
            try { await client.ConnectAsync(IPAddress.Loopback, 9100); }
            catch (SocketException) when (attempt < 50) { await Task.Delay(100); }
        }
        return client;
    }

    private ServiceProvider Build(
        Guid application,
        TaskCompletionSource<(NewOrderInternal Order, Guid Application)> ordered,
        ICommunicationStatus communicationStatus)
    {
        var integration = new Integration
        {
            Number = 4, Application = application, SystemApplicationType = SystemApplicationType.Printer,
            SystemApplicationSettings = "{\"Devices\":[1],\"PrintTemplate\":7}"
        };
        return new ServiceCollection()
            .AddLogging()
            .AddSharedServices()
            .AddDatabase()
            .AddPrinting()
            .AddPrinterIngestion(new ConfigurationBuilder().Build())
            .AddSharedSettings()
            .AddSingleton(Fake<ISettingsService>.With(
                (nameof(ISettingsService.GetIntegrations), _ => new List<Integration> { integration }),
                (nameof(ISettingsService.GetPrintTemplate), _ => new PrintTemplate { Number = 7, Body = Template })))
            .AddSingleton(Fake<IOrderingService>.With((nameof(IOrderingService.AddOrderAsync), a =>
            {
                Interlocked.Increment(ref _orderCount);
                ordered.TrySetResult(((NewOrderInternal)a[0]!, (Guid)a[1]!));
                return Task.CompletedTask;
            })))
            .AddSingleton(Fake<IDeviceHostConfigProperties>.With((nameof(IDeviceHostConfigProperties.Number), _ => HostDevice)))
            .AddSingleton(Fake<IApplicationDirectories>.With(
                (nameof(IApplicationDirectories.GetDatabase), _ => _directory),
                (nameof(IApplicationDirectories.GetLog), _ => _directory)))
            .AddSingleton(communicationStatus)
            .BuildServiceProvider();
    }
}
