using Dorroza.Application;
using Dorroza.Messaging;
using Dorroza.Messaging.Persistence;
using Dorroza.Messaging.Site;
using Dorroza.Persistence;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Tests.Messaging;

public class MessagingRepositoryTests : IDisposable
{
    private readonly string _root = Directory.CreateTempSubdirectory().FullName;

    private sealed class Directories(string root) : IApplicationDirectories
    {
        public string GetCacheDirectory() => Path.Combine(root, "cache");
        public string GetDatabase() => Path.Combine(root, "data");
        public string GetLog() => Path.Combine(root, "logs");
        public string GetRoot() => root;
        public string GetUpgrade() => Path.Combine(root, "upgrade");
    }

    private IMessagingRepository CreateRepository() => new ServiceCollection()
        .AddLogging()
        .AddSharedServices()
        .AddDatabase()
        .AddSingleton<IApplicationDirectories>(new Directories(_root))
        .AddDbContextFactory<MessagingDbContext>()
        .AddSingleton<IMessagingRepository, MessagingRepository>()
        .BuildServiceProvider()
        .GetRequiredService<IMessagingRepository>();

    private static TextRequest Text(DateTimeOffset created) => new()
    {
        Created = created, Expiry = created.AddMinutes(1), Id = Guid.NewGuid(), Message = "Ready",
        Phone = "5550123", SiteName = "Main St", Trigger = TextTrigger.OrderReady
    };

    [Fact]
    public async Task StoredTexts_SurviveARestartInTheirOrder_UntilDeleted()
    {
        var now = DateTimeOffset.UtcNow;
        var first = Text(now);
        var second = Text(now.AddSeconds(1));
        var repository = CreateRepository();
        await repository.InitializeAsync(CancellationToken.None);
        await repository.AddTextAsync(second);
        await repository.AddTextAsync(first);
        await repository.DeleteTextAsync(second.Id);
        await repository.AddTextAsync(Text(now.AddSeconds(2)));
        await repository.TerminateAsync();

        var restarted = CreateRepository();
        await restarted.InitializeAsync(CancellationToken.None);
        var texts = await restarted.GetTextsAsync(CancellationToken.None);

        Assert.Equal(2, texts.Count);
        Assert.Equal(first.Id, texts[0].Id);
        Assert.Equal(TextTrigger.OrderReady, texts[0].Trigger);
        await restarted.TerminateAsync();
    }

    [Fact]
    public async Task ADeletedDatabase_IsCreatedAgain_WhenMessagingIsAllowedOnceMore()
    {
        var repository = CreateRepository();
        await repository.InitializeAsync(CancellationToken.None);
        await repository.EnsureDatabaseDeletedAsync(CancellationToken.None);

        await repository.InitializeAsync(CancellationToken.None);
        var text = Text(DateTimeOffset.UtcNow);
        await repository.AddTextAsync(text);

        Assert.Equal(text.Id, Assert.Single(await repository.GetTextsAsync(CancellationToken.None)).Id);
        await repository.TerminateAsync();
    }

    public void Dispose()
    {
        SqliteConnection.ClearAllPools();
        Directory.Delete(_root, true);
    }
}
