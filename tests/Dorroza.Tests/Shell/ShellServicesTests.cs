using Dorroza.Shell.Services.Modifier;
using Dorroza.Shell.Services.Printing;
using Dorroza.Shell.Services.Settings;
using Dorroza.Shell.TemporarySettings;

namespace Dorroza.Tests.Shell;

/// <summary>
/// The point-of-sale services of part 005 that run on their own.
/// </summary>
public class ShellServicesTests
{
    [Fact]
    public void ContainingModifierGroup_SkipsAGroupOrItemMissingFromSettings()
    {
        var cheddar = new Item { Id = Guid.NewGuid(), Name = "Cheddar Cheese" };
        var cheese = new ModifierGroup
        {
            Id = Guid.NewGuid(),
            Name = "Cheese Options",
            Items = [new ModifierGroupItem { ItemId = Guid.NewGuid() }, new ModifierGroupItem { ItemId = cheddar.Id }]
        };
        var burger = new Item
        {
            Id = Guid.NewGuid(),
            Name = "Hamburger",
            ModifierGroups =
            [
                new ItemModifierGroup { ModifierGroupId = Guid.NewGuid(), Position = 1 },
                new ItemModifierGroup { ModifierGroupId = cheese.Id, Position = 2 }
            ]
        };
        var settings = Fake.Of<ISettingsService>(
            ("GetItem", (Guid id) => id == cheddar.Id ? cheddar : id == burger.Id ? burger : null),
            ("GetModifierGroup", (Guid id) => id == cheese.Id ? cheese : null));
        var service = new ModifierService(null!, settings, null!, null!);

        Assert.Equal(cheese.Id, service.GetContainingModifierGroupForItem(cheddar, burger));
    }

    [Fact]
    public void PrintJob_BuildsEveryLineWhenALineIsWiderThanThePaper()
    {
        var job = new PrintJob();
        job.AddLine("Order 12");
        job.AddRightLine("Total due including service 12.00");
        job.AddLeftRightLine("Tip", "Thank you for dining with us");

        var lines = job.GetPrinterStrings(20);

        Assert.Equal(3, lines.Count);
        Assert.Equal("Order 12\n", lines[0]);
        Assert.Equal("Total due including service 12.00\n", lines[1]);
        Assert.Equal(" Thank you for dining with us\n", lines[2]);
    }

    [Fact]
    public void SettingsService_SeedsThePrinterWithItsPlugin()
    {
        var device = new Dorroza.Ordering.Settings.Device { Id = Guid.NewGuid() };
        var courses = new[] { "Appetizers", "Desserts", "Drinks", "Entrees" }.Select(n => new Dorroza.Settings.Site.Course { Id = Guid.NewGuid(), Name = n }).ToList();
        var service = new SettingsService(
            Fake.Of<Dorroza.Ordering.Settings.IOrderingSettingsService>(("GetDevice", (byte _) => device)),
            Fake.Of<Dorroza.Settings.ISharedSettingsService>(("GetCourses", () => courses)),
            Fake.Of<Dorroza.Application.IDeviceHost>());

        var printer = Assert.Single(service.GetPrinters());
        Assert.Equal(device.Id, printer.DeviceId);
        Assert.Equal(PluginType.Printer, service.GetPlugin(printer.PrinterPluginId)?.Type);
    }
}
