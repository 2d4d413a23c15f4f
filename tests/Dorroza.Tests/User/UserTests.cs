using System.Text.Json.Nodes;
using Dorroza.Ingestion;
using Dorroza.Ingestion.Printer;
using Dorroza.Ordering;
using Dorroza.Printing.Documents;
using Dorroza.Printing.Documents.Failures;
using Dorroza.Settings;
using Dorroza.SiteInfo;
using Dorroza.State.Commands;
using Dorroza.State.Eventing;
using Dorroza.State.Services;
using Dorroza.Tests.Persistence;
using Dorroza.Tests.Settings;
using Dorroza.User;
using Dorroza.User.Monitoring;
using Dorroza.User.State;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Tests.User;

/// <summary>
/// The user services as AddUserServices joins them.
/// </summary>
public class UserTests
{
    private static JsonObject DayPart(string name) => new()
    {
        ["number"] = 1, ["name"] = name, ["updated"] = DateTimeOffset.UtcNow, ["days"] = 127, ["start"] = "11:00:00"
    };

    [Fact]
    public async Task TheDayPartShown_IsTheStatesUnderItsSettingsName_AndFollowsItsSettings()
    {
        using var directories = new TempDirectories();
        using var site = new SiteSettings();
        site.Records["DayPart"] = [DayPart("Lunch")];
        await using var services = SettingsServices.Create(directories, site, new SiteInformation(), s => s.AddStateServices().AddUserServices());
        var settings = await SettingsServices.StartAsync(services);
        var user = services.GetRequiredService<IUserState>();
        var changes = 0;
        user.DayPartChanged += () => changes++;

        // The day part as the state takes it in.
        var processor = services.GetRequiredService<IEventProcessor>();
        var evt = services.GetRequiredService<IEventFactory>().CreateEvent(processor.CurrentVersion);
        evt.Command = new DayPartSetCommand { Id = Guid.NewGuid(), DayPart = 1 };
        processor.ProcessEvent(evt, ProcessEventOptions.SetSourceInfo);
        for (var i = 0; i < 50 && changes == 0; i++)
            await Task.Delay(100);

        Assert.Equal(1, user.DayPart.Number);
        Assert.Equal("Lunch", user.DayPart.Name);
        Assert.Equal(new TimeSpan(11, 0, 0), user.DayPart.Start.TimeOfDay);
        Assert.True(user.DayPart.End > user.DayPart.Start);

        site.Records["DayPart"] = [DayPart("Brunch")];
        await settings.RefreshSettingsAsync(DateTimeOffset.UtcNow.AddMinutes(1), false, CancellationToken.None);
        for (var i = 0; i < 50 && user.DayPart.Name != "Brunch"; i++)
            await Task.Delay(100);
        Assert.Equal("Brunch", user.DayPart.Name);
        await SettingsServices.StopAsync(services);
    }

    [Fact]
    public void AFailedIngestionOrAnOrderNotAccepted_IsPrintedOnTheFailedOrderPrinter_UntilTerminated()
    {
        var printed = new List<object?>();
        var ingestion = Fake.Of<IIngestionService>();
        var ordering = Fake.Of<IOrderingService>();
        using var services = new ServiceCollection()
            .AddLogging()
            .AddUserServices()
            .AddSingleton(ingestion)
            .AddSingleton(ordering)
            .AddSingleton(Fake.Of<IFailedOrderPrinter>(("PrintAsync", (Func<object?[], object?>)(a => { printed.Add(a[0]); return Task.CompletedTask; }))))
            .BuildServiceProvider();
        var monitor = services.GetRequiredService<IOrderFailureMonitor>();
        var processed = 0;
        monitor.ErrorProcessed += () => processed++;
        var document = new Document { Lines = [] };
        var order = new NewOrder { Name = "Ada" };

        monitor.Initialize();
        Fake.Raise(ingestion, nameof(IIngestionService.IngestionFailed), new PrinterIngestionFailure(PrinterIngestionFailureReason.NoTemplate, document));
        Fake.Raise(ordering, nameof(IOrderingService.OrderAcceptanceFailed), order);
        monitor.Terminate();
        Fake.Raise(ordering, nameof(IOrderingService.OrderAcceptanceFailed), order);

        Assert.Equal([document, order], printed);
        Assert.Equal(2, processed);
    }
}
