using System.ComponentModel.DataAnnotations;
using System.Text.Json.Nodes;
using Dorroza.Data;
using Dorroza.Settings;
using Dorroza.Settings.DataAnnotations;
using Dorroza.Settings.Refresh;
using Dorroza.Settings.Site;
using Dorroza.Tests.Persistence;
using Dorroza.Upgrade;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Tests.Settings;

public class SettingsServiceTests
{
    private static readonly DateTimeOffset Updated = new(2026, 12, 1, 8, 0, 0, TimeSpan.Zero);

    private static JsonObject Record(int number, string name, DateTimeOffset? updated = null) =>
        new() { ["number"] = number, ["name"] = name, ["updated"] = updated ?? Updated };

    private sealed class OpenStation
    {
        [Setting]
        public int Station { get; set; }
    }

    [Fact]
    public async Task SettingsFromTheSite_AreStored_AndReadBackAtTheNextStart_WithoutAskingTheSite()
    {
        using var directories = new TempDirectories();
        using var site = new SiteSettings();
        var grill = Record(1, "Grill");
        grill["type"] = "Make";
        site.Records["Station"] = [grill];

        var services = SettingsServices.Create(directories, site);
        var settings = await SettingsServices.StartAsync(services);
        Assert.Equal("Grill", settings.GetStation(1)!.Name);
        await SettingsServices.StopAsync(services);
        var requests = site.Requests;

        services = SettingsServices.Create(directories, site);
        settings = await SettingsServices.StartAsync(services);

        var station = settings.GetStation(1)!;
        Assert.Equal(("Grill", StationType.Make), (station.Name, station.Type));
        Assert.Equal(requests, site.Requests);
        await SettingsServices.StopAsync(services);
    }

    [Fact]
    public async Task Settings_AreValidated_WhenLoaded_AndAgainWhenARefreshChangesThem()
    {
        using var directories = new TempDirectories();
        using var site = new SiteSettings();
        var services = SettingsServices.Create(directories, site);
        var settings = services.GetRequiredService<ISettingsServiceInternal>();
        var statuses = new List<SettingsValidationStatus>();
        var changed = new SemaphoreSlim(0);
        settings.ValidationStatusChanged += status =>
        {
            lock (statuses) statuses.Add(status);
            changed.Release();
        };

        await settings.InitializeAsync(CancellationToken.None);
        await settings.LoadSettingsAsync(CancellationToken.None);
        Assert.True(await changed.WaitAsync(TimeSpan.FromSeconds(10)));

        var system = Record(1, "System");
        system["defaultWorkflow"] = 7;
        site.Records["DayPart"] = [Record(1, "Lunch")];
        site.Records["System"] = [system];
        await settings.RefreshSettingsAsync(DateTimeOffset.UtcNow.AddMinutes(1), false, CancellationToken.None);
        Assert.True(await changed.WaitAsync(TimeSpan.FromSeconds(10)));

        site.Records["Workflow"] = [Record(7, "Default")];
        await settings.RefreshSettingsAsync(DateTimeOffset.UtcNow.AddMinutes(1), false, CancellationToken.None);
        Assert.True(await changed.WaitAsync(TimeSpan.FromSeconds(10)));

        Assert.Equal(
            [SettingsValidationStatus.NoDayParts, SettingsValidationStatus.DefaultWorkflowNotFound, SettingsValidationStatus.Valid],
            statuses);
        await SettingsServices.StopAsync(services);
    }

    [Fact]
    public async Task ANumberOfNoKnownSetting_IsRefused_WithItsMessage()
    {
        using var directories = new TempDirectories();
        using var site = new SiteSettings();
        site.Records["Station"] = [Record(1, "Grill")];
        var services = SettingsServices.Create(directories, site);
        await SettingsServices.StartAsync(services);

        var results = new List<ValidationResult>();
        var good = new OpenStation { Station = 1 };
        Assert.True(Validator.TryValidateObject(good, new ValidationContext(good, services, null), results, true));
        var bad = new OpenStation { Station = 9 };
        Assert.False(Validator.TryValidateObject(bad, new ValidationContext(bad, services, null), results, true));

        Assert.Equal("Station 9 was not found.", Assert.Single(results).ErrorMessage);
        await SettingsServices.StopAsync(services);
    }

    [Fact]
    public async Task AStoredSettingOfAnOlderVersion_IsUpgradedWhenLoaded_AndStoredAtTheCurrentVersion()
    {
        using var directories = new TempDirectories();
        using var site = new SiteSettings();
        var services = SettingsServices.Create(directories, site);
        await SettingsServices.StartAsync(services);
        await SettingsServices.StopAsync(services);

        var path = System.IO.Path.Combine(directories.GetDatabase(), "settings.db");
        await using (var connection = new SqliteConnection($"Data Source={path};Pooling=False"))
        {
            await connection.OpenAsync();
            await using var command = connection.CreateCommand();
            command.CommandText =
                "INSERT INTO Devices (Number, Disabled, IsDeleted, Updated, Version, Properties) VALUES ($number, 0, 0, $updated, 2, $properties)";
            command.Parameters.AddWithValue("$number", 4);
            command.Parameters.AddWithValue("$updated", Updated);
            command.Parameters.AddWithValue("$properties", """{"Number":4,"Name":"Expo","StartOnly":true,"SoundsEnabled":true}""");
            await command.ExecuteNonQueryAsync();
        }

        services = SettingsServices.Create(directories, site);
        var settings = await SettingsServices.StartAsync(services);

        var device = settings.GetDevice(4)!;
        Assert.Equal(MakeStationMode.StartOnly, device.MakeStationMode);
        Assert.True(device.SoundScanError);
        await SettingsServices.StopAsync(services);

        await using (var connection = new SqliteConnection($"Data Source={path};Pooling=False"))
        {
            await connection.OpenAsync();
            await using var command = connection.CreateCommand();
            command.CommandText = "SELECT Version FROM Devices WHERE Number = $number";
            command.Parameters.AddWithValue("$number", 4);
            Assert.Equal(6L, await command.ExecuteScalarAsync());
        }
    }

    [Fact]
    public async Task DeletedSettings_ArePurgedOnceAllPeersAreConnected()
    {
        using var directories = new TempDirectories();
        using var site = new SiteSettings();
        var gone = Record(1, "Fryer", Updated.AddDays(-30));
        gone["deleted"] = true;
        site.Records["Station"] = [gone, Record(2, "Grill")];
        var services = SettingsServices.Create(directories, site);
        var settings = await SettingsServices.StartAsync(services);
        var purge = services.GetServices<IPurgeTarget>().OfType<SettingsHandler>().Single();

        await purge.PurgeAsync(Updated, new PurgeContext(false), CancellationToken.None);
        Assert.Equal(2, (await settings.GetSettingsAsync(new SettingsRequest { Types = [new SettingRequest("Station", null)] }, 2)).Types[0].Records.Count);

        await purge.PurgeAsync(Updated, new PurgeContext(true), CancellationToken.None);
        var stored = (await settings.GetSettingsAsync(new SettingsRequest { Types = [new SettingRequest("Station", null)] }, 2)).Types[0].Records;
        Assert.Equal(2, Assert.Single(stored).Number);
        Assert.Equal(0, settings.GetStation(1, true)!.Number);
        await SettingsServices.StopAsync(services);
    }

    [Fact]
    public async Task AnUpgradeDataReset_MovesThePullDatesBack_SoTheNextRefreshAsksForAllSinceThen()
    {
        using var directories = new TempDirectories();
        using var site = new SiteSettings();
        var services = SettingsServices.Create(directories, site);
        await SettingsServices.StartAsync(services);
        var resetBefore = DateTimeOffset.UtcNow.AddDays(-2);
        await services.GetServices<IUpgradeDataResetTarget>().OfType<SettingsDataResetTarget>().Single()
            .ResetAsync(resetBefore, CancellationToken.None);
        await SettingsServices.StopAsync(services);

        services = SettingsServices.Create(directories, site);
        var settings = await SettingsServices.StartAsync(services);
        await settings.RefreshSettingsAsync(DateTimeOffset.UtcNow.AddDays(-1), false, CancellationToken.None);

        Assert.Equal(28, site.Asked.Count);
        Assert.All(site.Asked.Values, i => Assert.Equal(resetBefore, i));
        await SettingsServices.StopAsync(services);
    }

    [Fact]
    public async Task ASecondUpgradeDataReset_ToALaterTime_KeepsTheEarlierPullDates()
    {
        using var directories = new TempDirectories();
        using var site = new SiteSettings();
        var services = SettingsServices.Create(directories, site);
        await SettingsServices.StartAsync(services);
        var target = services.GetServices<IUpgradeDataResetTarget>().OfType<SettingsDataResetTarget>().Single();
        var firstReset = DateTimeOffset.UtcNow.AddDays(-3);
        await target.ResetAsync(firstReset, CancellationToken.None);
        await target.ResetAsync(DateTimeOffset.UtcNow.AddDays(-2), CancellationToken.None);
        await SettingsServices.StopAsync(services);

        services = SettingsServices.Create(directories, site);
        var settings = await SettingsServices.StartAsync(services);
        await settings.RefreshSettingsAsync(DateTimeOffset.UtcNow.AddDays(-1), false, CancellationToken.None);

        Assert.Equal(28, site.Asked.Count);
        Assert.All(site.Asked.Values, i => Assert.Equal(firstReset, i));
        await SettingsServices.StopAsync(services);
    }
}
