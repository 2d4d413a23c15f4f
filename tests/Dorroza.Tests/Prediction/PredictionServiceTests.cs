using Dorroza.Application;
using Dorroza.Communication.Peer.Notifications;
using Dorroza.Data;
using Dorroza.Data.Site;
using Dorroza.Persistence;
using Dorroza.Prediction;
using Dorroza.Prediction.Durations;
using Dorroza.Prediction.Items;
using Dorroza.Prediction.Site;
using Dorroza.Settings.Aggregators;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace Dorroza.Tests.Prediction;

/// <summary>
/// Items and durations that the server worked out from history come in through AddPrediction's
/// services, are stored in the prediction database and answer the lookup of an item's steps.
/// </summary>
public sealed class PredictionServiceTests : IDisposable
{
    private static readonly DateTimeOffset Updated = new(2025, 3, 1, 6, 0, 0, TimeSpan.Zero);
    private static readonly Item Burger = new() { Id = Guid.NewGuid(), Name = "Burger", SourceId = "77", Updated = Updated };
    private readonly string _directory = Directory.CreateTempSubdirectory().FullName;
    private int _remoteCalls;
    private bool _enabled = true;

    private ServiceProvider CreateProvider() => new ServiceCollection()
        .AddSharedServices()
        .AddDatabase()
        .AddPrediction()
        .AddSingleton(typeof(ILogger<>), typeof(NullLogger<>))
        .AddSingleton(Fake.Of<IApplicationDirectories>(("GetDatabase", () => _directory)))
        .AddSingleton(Fake.Of<IDynamicDurationAggregator>(("get_IsEnabled", () => _enabled)))
        .AddSingleton(Fake.Of<INotificationService>())
        .AddSingleton(Fake.Of<IRemoteItemProvider>(("GetItemsAsync", (PagedRequest _, RefreshContext _, CancellationToken _) =>
        {
            _remoteCalls++;
            return Task.FromResult<(Item[]?, DateTimeOffset?)>(([Burger], Updated));
        })))
        .AddSingleton(Fake.Of<IRemoteDurationProvider>(("GetDurationsAsync", (PagedRequest _, RefreshContext _, CancellationToken _) =>
            Task.FromResult<(Duration[]?, DateTimeOffset?)>(([
                new Duration { Id = Guid.NewGuid(), Item = Burger.Id, Step = 1, Predicted = 120, Effective = true, Updated = Updated },
                new Duration { Id = Guid.NewGuid(), Item = Burger.Id, Step = 2, Predicted = 45, Effective = true, Updated = Updated },
                new Duration { Id = Guid.NewGuid(), Item = Burger.Id, Step = 3, Predicted = 30, Effective = false, Updated = Updated },
                new Duration { Id = Guid.NewGuid(), Item = Burger.Id, Step = 4, Predicted = 90, Effective = true, Updated = Updated, DeletedTime = Updated }
            ], Updated)))))
        .BuildServiceProvider();

    [Fact]
    public async Task DurationsFromTheServerArePredictedForTheItemAndKeptAcrossARestart()
    {
        using (var provider = CreateProvider())
        {
            var prediction = provider.GetRequiredService<IPredictionServiceInternal>();
            await prediction.InitializeAsync(CancellationToken.None);

            Assert.Empty(prediction.GetDurations("Burger", "77"));
            Assert.True(await prediction.RefreshAsync(new RefreshContext(RefreshTriggers.Initial, true, true, null, false), false, false, CancellationToken.None));

            Assert.Equal([(1, 120), (2, 45)], prediction.GetDurations("Burger", "77").Select(d => (d.Step, d.Duration)));
            Assert.Empty(prediction.GetDurations("Burger", "78"));
            await prediction.TerminateAsync();
        }

        using (var provider = CreateProvider())
        {
            var prediction = provider.GetRequiredService<IPredictionServiceInternal>();
            await prediction.InitializeAsync(CancellationToken.None);

            Assert.Equal([(1, 120), (2, 45)], prediction.GetDurations("Burger", "77").Select(d => (d.Step, d.Duration)));
            Assert.Equal(1, _remoteCalls);
        }
    }

    [Fact]
    public async Task DurationsRefreshedAsSoonAsDynamicDurationsAreTurnedOnAreStored()
    {
        _enabled = false;
        using var provider = CreateProvider();
        var prediction = provider.GetRequiredService<IPredictionServiceInternal>();
        await prediction.InitializeAsync(CancellationToken.None);

        _enabled = true;
        Fake.Raise(provider.GetRequiredService<IDynamicDurationAggregator>(), "Changed", true);
        Assert.True(await prediction.RefreshAsync(new RefreshContext(RefreshTriggers.Target, true, true, null, false), true, true, CancellationToken.None));

        Assert.Equal([(1, 120), (2, 45)], prediction.GetDurations("Burger", "77").Select(d => (d.Step, d.Duration)));
        await prediction.TerminateAsync();
    }

    [Fact]
    public async Task AFollowerAskingTheLeaderForThePageAfterAFullOne_GetsNothingMore()
    {
        using var provider = CreateProvider();
        var prediction = provider.GetRequiredService<IPredictionServiceInternal>();
        await prediction.InitializeAsync(CancellationToken.None);
        Assert.True(await prediction.RefreshAsync(new RefreshContext(RefreshTriggers.Initial, true, true, null, false), false, false, CancellationToken.None));

        // The leader holds 1 item and 4 durations, so a page of that size is full and the follower asks again.
        Assert.Empty(provider.GetRequiredService<IItemService>().GetItems(new PagedRequest { Page = 2, PageSize = 1 }).Records);
        Assert.Empty(provider.GetRequiredService<IDurationService>().GetDurations(new PagedRequest { Page = 2, PageSize = 4 }).Records);
        await prediction.TerminateAsync();
    }

    public void Dispose()
    {
        SqliteConnection.ClearAllPools();
        Directory.Delete(_directory, true);
    }
}
