using Dorroza.State.Eventing;
using Dorroza.State.Persistence;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Tests.State;

public class PersistenceTests
{
    [Fact]
    public async Task StatePersistedIsLoadedBack()
    {
        var root = Directory.CreateTempSubdirectory("state-").FullName;
        try
        {
            var command = StateHarness.NewOrder("Dee");
            using (var first = new StateHarness(root))
            {
                var repository = first.Services.GetRequiredService<IStateRepository>();
                await repository.InitializeAsync(CancellationToken.None);
                first.Apply(command);
                foreach (var evt in first.Applied)
                    repository.AddEvent((Event)evt);
            }

            using var second = new StateHarness(root);
            var loaded = second.Services.GetRequiredService<IStateRepository>();
            await loaded.InitializeAsync(CancellationToken.None);
            var events = await loaded.GetEventsAsync(CancellationToken.None);
            second.Processor.ProcessEvents(events, true, CancellationToken.None);

            Assert.Equal(2, events.Count);
            var order = second.State.GetOrder(command.Id);
            Assert.Equal("Dee", order.Name);
            Assert.Single(second.State.GetMakeQueue(StateHarness.MakeStation).GetItems());
            Assert.Equal(3, second.Processor.GetNextSequence(1));
        }
        finally
        {
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            Directory.Delete(root, true);
        }
    }
}
