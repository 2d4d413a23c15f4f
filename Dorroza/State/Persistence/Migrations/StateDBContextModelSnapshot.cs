/*
 * Records the Entity Framework Core model of StateDbContext as of the latest migration. EF
 * compares it with the current model when a new migration is added, to work out what changed. It
 * defines two tables: Events, one row per event with its serialized command, and Properties, a
 * key-value store. Entities are named by string rather than CLR type, and every column uses the
 * SQLite storage classes INTEGER or TEXT.
 */
using System;
using Dorroza.State.Persistence;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace Dorroza.State.Persistence.Migrations
{
    [DbContext(typeof(StateDbContext))]
    internal class StateDBContextModelSnapshot : ModelSnapshot
    {
        protected override void BuildModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder.HasAnnotation("ProductVersion", "9.0.3");

            modelBuilder.Entity("Dorroza.State.Persistence.EventInfo",
                                b => 
                                {
                                    // The database assigns Id on insert.
                                    b.Property<int>("Id")
                                     .ValueGeneratedOnAdd()
                                     .HasColumnType("INTEGER");

                                    b.Property<string>("Command")
                                     .IsRequired()
                                     .HasColumnType("TEXT");

                                    // With a database default of 1, EF omits a CommandVersion
                                    // still at the CLR default 0 on insert, so it is stored as 1.
                                    // That is the same version CommandVersionProvider gives
                                    // unlisted types.
                                    b.Property<int>("CommandVersion")
                                     .ValueGeneratedOnAdd()
                                     .HasColumnType("INTEGER")
                                     .HasDefaultValue(1);

                                    b.Property<DateTimeOffset>("Created")
                                     .HasColumnType("TEXT");

                                    b.Property<int>("Device")
                                     .HasColumnType("INTEGER");

                                    b.Property<bool>("Ignored")
                                     .HasColumnType("INTEGER");

                                    // Holds the command's Id as written by
                                    // EventConverter.GetEventInfo.
                                    b.Property<Guid>("ObjectId")
                                     .HasColumnType("TEXT");

                                    b.Property<DateTimeOffset>("Received")
                                     .HasColumnType("TEXT");

                                    b.Property<int>("Sequence")
                                     .HasColumnType("INTEGER");

                                    b.Property<string>("Type")
                                     .IsRequired()
                                     .HasColumnType("TEXT");

                                    b.Property<int>("Version")
                                     .HasColumnType("INTEGER");

                                    b.HasKey("Id");

                                    // At most one row per device and sequence pair, so a second
                                    // insert for the same pair fails in the database.
                                    b.HasIndex("Device",
                                               "Sequence")
                                     .IsUnique();

                                    // A null schema keeps the provider's default.
                                    b.ToTable("Events",
                                              (string)null);
                                });

            modelBuilder.Entity("Dorroza.State.Persistence.KeyValuePair",
                                b => 
                                {
                                    // The string key is the primary key, and Value may not be
                                    // null.
                                    b.Property<string>("Key")
                                     .HasColumnType("TEXT");

                                    b.Property<string>("Value")
                                     .IsRequired()
                                     .HasColumnType("TEXT");

                                    b.HasKey("Key");

                                    b.ToTable("Properties",
                                              (string)null);
                                });
#pragma warning restore 612, 618
        }
    }
}
