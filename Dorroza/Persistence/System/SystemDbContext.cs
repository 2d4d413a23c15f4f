using Microsoft.EntityFrameworkCore;

namespace Dorroza.Persistence.System;

using SiteInfo = Dorroza.Site.SiteInfo;

internal class SystemDbContext(DbContextOptions<SystemDbContext> options, IServiceProvider serviceProvider) : DeviceDbContext(DatabaseName, options, serviceProvider)
{
    internal const string DatabaseName = "system";

    public DbSet<Application> Applications { get; set; }

    public DbSet<Authorization> Authorization { get; set; }

    public DbSet<DeviceRegistration> DeviceRegistrations { get; set; }

    public DbSet<Device> Devices { get; set; }

    public DbSet<KeyValuePair> Properties { get; set; }

    public DbSet<Registration> Registration { get; set; }

    public DbSet<SiteInfo> SiteInfo { get; set; }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<Application>(entity => entity.HasKey(e => e.Id));
        modelBuilder.Entity<Authorization>(entity =>
        {
            entity.HasKey(e => e.Id);
            entity.Property(e => e.Id).ValueGeneratedNever();
        });
        modelBuilder.Entity<DeviceRegistration>(entity =>
        {
            entity.HasKey(e => e.Device);
            entity.Property(e => e.Device).ValueGeneratedNever();
        });
        modelBuilder.Entity<Device>(entity =>
        {
            entity.HasKey(e => e.Number);
            entity.Property(e => e.Number).ValueGeneratedNever();
        });
        modelBuilder.Entity<KeyValuePair>(entity => entity.HasKey(e => e.Key));
        modelBuilder.Entity<Registration>(entity =>
        {
            entity.HasKey(e => e.Id);
            entity.Property(e => e.Id).ValueGeneratedNever();
        });
        // The site information is one row; its key is kept out of the site's class.
        modelBuilder.Entity<SiteInfo>(entity =>
        {
            entity.Property<int>("Id");
            entity.HasKey("Id");
        });
    }
}
