using Dorroza.Persistence;
using Dorroza.Settings.Persistence.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Dorroza.Settings.Persistence;

#if LOCALDB 
#pragma warning disable IDE0060
#endif

class SettingsDbContext(DbContextOptions<SettingsDbContext> options, IServiceProvider serviceProvider) :
    DeviceDbContext(DatabaseName, options, serviceProvider), IDbContext
{
    internal const string DatabaseName = "settings";

    public DbSet<ButtonConfigSettingInfo> ButtonConfigs { get; set; }
    public DbSet<CapacitySettingInfo> Capacities { get; set; }
    public DbSet<CapacityScheduleSettingInfo> CapacitySchedules { get; set; }
    public DbSet<DayPartSettingInfo> DayParts { get; set; }
    public DbSet<DestinationSettingInfo> Destinations { get; set; }
    public DbSet<DeviceSettingInfo> Devices { get; set; }
    public DbSet<IntegrationSettingInfo> Integrations { get; set; }
    public DbSet<IPEndpointSettingInfo> IPEndpoints { get; set; }
    public DbSet<ItemGroupSettingInfo> ItemGroups { get; set; }
    public DbSet<KeyIngredientSettingInfo> KeyIngredients { get; set; }
    public DbSet<ItemFormatSettingInfo> ItemFormats { get; set; }
    public DbSet<ItemSettingInfo> Items { get; set; }
    public DbSet<LastUpdated> LastUpdated { get; set; }
    public DbSet<OrderingChannelSettingInfo> OrderingChannels { get; set; }
    public DbSet<PathSettingInfo> Paths { get; set; }
    public DbSet<PrintConfigSettingInfo> PrintConfigs { get; set; }
    public DbSet<PrinterProfileSettingInfo> PrinterProfiles { get; set; }
    public DbSet<PrinterSettingInfo> Printers { get; set; }
    public DbSet<PrintTemplateSettingInfo> PrintTemplates { get; set; }
    public DbSet<PrioritySettingInfo> Priorities { get; set; }
    public DbSet<ReasonSettingInfo> Reasons { get; set; }
    public DbSet<ServiceItemSettingInfo> ServiceItems { get; set; }
    public DbSet<StationSettingInfo> Stations { get; set; }
    public DbSet<StationSummarySettingInfo> StationSummaries { get; set; }
    public DbSet<StepSettingInfo> Steps { get; set; }
    public DbSet<SystemSettingInfo> System { get; set; }
    public DbSet<ThresholdSettingInfo> Thresholds { get; set; }
    public DbSet<GuestMessageSettingInfo> GuestMessages { get; set; }
    public DbSet<WorkflowSettingInfo> Workflows { get; set; }

    protected static void ConfigureEntity<T>(EntityTypeBuilder<T> entityBuilder) where T : SettingInfo
    {
        entityBuilder.HasKey(e => e.Number);
        entityBuilder.Property(e => e.Version).HasDefaultValue(1);
    }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<ButtonConfigSettingInfo>(entity => { ConfigureEntity(entity); });
        modelBuilder.Entity<CapacitySettingInfo>(entity => { ConfigureEntity(entity); });
        modelBuilder.Entity<CapacityScheduleSettingInfo>(entity => { ConfigureEntity(entity); });
        modelBuilder.Entity<DayPartSettingInfo>(entity => { ConfigureEntity(entity); });
        modelBuilder.Entity<DestinationSettingInfo>(entity => { ConfigureEntity(entity); });
        modelBuilder.Entity<DeviceSettingInfo>(entity => { ConfigureEntity(entity); });
        modelBuilder.Entity<IntegrationSettingInfo>(entity => { ConfigureEntity(entity); });
        modelBuilder.Entity<IPEndpointSettingInfo>(entity => { ConfigureEntity(entity); });
        modelBuilder.Entity<ItemGroupSettingInfo>(entity => { ConfigureEntity(entity); });
        modelBuilder.Entity<KeyIngredientSettingInfo>(entity => { ConfigureEntity(entity); });
        modelBuilder.Entity<ItemFormatSettingInfo>(entity => { ConfigureEntity(entity); });
        modelBuilder.Entity<ItemSettingInfo>(entity => { ConfigureEntity(entity); });
        modelBuilder.Entity<LastUpdated>(entity => { entity.HasKey(e => e.Type); });
        modelBuilder.Entity<OrderingChannelSettingInfo>(entity => { ConfigureEntity(entity); });
        modelBuilder.Entity<PathSettingInfo>(entity => { ConfigureEntity(entity); });
        modelBuilder.Entity<PrintConfigSettingInfo>(entity => { ConfigureEntity(entity); });
        modelBuilder.Entity<PrinterProfileSettingInfo>(entity => { ConfigureEntity(entity); });
        modelBuilder.Entity<PrinterSettingInfo>(entity => { ConfigureEntity(entity); });
        modelBuilder.Entity<PrintTemplateSettingInfo>(entity => { ConfigureEntity(entity); });
        modelBuilder.Entity<PrioritySettingInfo>(entity => { ConfigureEntity(entity); });
        modelBuilder.Entity<ReasonSettingInfo>(entity => { ConfigureEntity(entity); });
        modelBuilder.Entity<ServiceItemSettingInfo>(entity => { ConfigureEntity(entity); });
        modelBuilder.Entity<StationSettingInfo>(entity => { ConfigureEntity(entity); });
        modelBuilder.Entity<StationSummarySettingInfo>(entity => { ConfigureEntity(entity); });
        modelBuilder.Entity<StepSettingInfo>(entity => { ConfigureEntity(entity); });
        modelBuilder.Entity<SystemSettingInfo>(entity => { ConfigureEntity(entity); });
        modelBuilder.Entity<ThresholdSettingInfo>(entity => { ConfigureEntity(entity); });
        modelBuilder.Entity<GuestMessageSettingInfo>(entity => { ConfigureEntity(entity); });
        modelBuilder.Entity<WorkflowSettingInfo>(entity => { ConfigureEntity(entity); });
    }

    DbSet<T> IDbContext.Set<T>() => Set<T>();
}
