using Dorroza.Ingestion;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Tests.Ingestion;

public class IngestionServiceTests
{
    private class Failure : IIngestionFailure;

    private class Ingestor : IIngestor
    {
        public bool Running { get; private set; }
        public event Action<IIngestionFailure>? IngestionFailed;
        public void Fail(IIngestionFailure failure) => IngestionFailed?.Invoke(failure);
        public Task InitializeAsync(CancellationToken cancellationToken) { Running = true; return Task.CompletedTask; }
        public Task TerminateAsync() { Running = false; return Task.CompletedTask; }
    }

    [Fact]
    public async Task StartsEveryIngestorAndRelaysTheirFailuresUntilTerminated()
    {
        var ingestor = new Ingestor();
        var service = new ServiceCollection()
            .AddIngestion()
            .AddSingleton<IIngestor>(ingestor)
            .BuildServiceProvider()
            .GetRequiredService<IIngestionService>();
        var relayed = new List<IIngestionFailure>();
        service.IngestionFailed += relayed.Add;

        await service.InitializeAsync(CancellationToken.None);
        var failure = new Failure();
        ingestor.Fail(failure);
        await service.TerminateAsync();
        ingestor.Fail(new Failure());

        Assert.False(ingestor.Running);
        Assert.Same(failure, Assert.Single(relayed));
    }
}
