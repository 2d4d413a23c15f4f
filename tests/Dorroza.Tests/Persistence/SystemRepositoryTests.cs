using Dorroza.Application;
using Dorroza.Integrations.Site;
using Dorroza.Persistence.System;
using Dorroza.Webhooks;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Tests.Persistence;

public class SystemRepositoryTests
{
    private static ServiceProvider CreateServices(TempDirectories directories) =>
        new ServiceCollection()
            .AddLogging()
            .AddSharedServices()
            .AddSystemPersistence()
            .AddSingleton<IApplicationDirectories>(directories)
            .BuildServiceProvider();

    [Fact]
    public async Task An_application_is_stored_with_its_secret_encrypted_and_read_back()
    {
        using var directories = new TempDirectories();
        var id = Guid.NewGuid();

        await using (var services = CreateServices(directories))
        {
            var repository = services.GetRequiredService<ISystemRepository>();
            await repository.InitializeAsync(CancellationToken.None);

            var application = new Dorroza.Persistence.System.Application
            {
                ApiAccessKey = "key",
                ApiAccessSecret = "secret",
                ApiAccessMode = default,
                Id = id,
                Name = "Orders",
                ServicePermissions = [],
                Updated = DateTimeOffset.UtcNow,
                WebhookSecret = "webhook secret",
                WebhookTriggers = [],
                WebhookUrl = "http://127.0.0.1/hook"
            };
            application.Verification = application.GenerateVerificationHash();

            await repository.AddApplicationAsync(application, CancellationToken.None);

            Assert.Equal("webhook secret", application.WebhookSecret);
            await repository.TerminateAsync();
        }

        var path = Path.Combine(directories.GetDatabase(), "system.db");

        using (var connection = new SqliteConnection($"Data Source={path};Pooling=False"))
        {
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = "SELECT WebhookSecret FROM Applications WHERE Id = $id";
            command.Parameters.AddWithValue("$id", id.ToString().ToUpperInvariant());
            var stored = (string?)command.ExecuteScalar();

            Assert.NotNull(stored);
            Assert.NotEqual("webhook secret", stored);
        }

        await using (var services = CreateServices(directories))
        {
            var repository = services.GetRequiredService<ISystemRepository>();
            await repository.InitializeAsync(CancellationToken.None);

            var application = Assert.Single(await repository.GetApplicationsAsync(CancellationToken.None));

            Assert.Equal("webhook secret", application.WebhookSecret);
            Assert.Equal(application.Verification, application.GenerateVerificationHash());
            await repository.TerminateAsync();
        }
    }

    [Fact]
    public async Task The_system_id_is_made_once_and_kept()
    {
        using var directories = new TempDirectories();
        await using var services = CreateServices(directories);
        var repository = services.GetRequiredService<ISystemRepository>();
        await repository.InitializeAsync(CancellationToken.None);

        var first = await repository.GetSystemIdAsync(CancellationToken.None);

        Assert.Equal(32, first.Length);
        Assert.Equal(first, await repository.GetSystemIdAsync(CancellationToken.None));
        await repository.TerminateAsync();
    }
}
