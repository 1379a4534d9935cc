/*
 * Records the Entity Framework Core model for ACCtrackerContext as plain metadata: nine tables
 * holding car, driver, lap, penalty, session, result, leaderboard and timing data, each keyed by
 * an integer ID. BuildModel first declares every entity's columns, key and indexes. It then wires
 * the foreign keys between them in a second pass, so every entity a relationship names is already
 * declared. Entity Framework Core compares this recorded model with the current one to work out
 * what a new migration must change, so editing it by hand changes what the next migration will
 * contain.
 */
using System;
using ACCtracker.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace ACCtracker.Migrations
{
    [DbContext(typeof(ACCtrackerContext))]
    partial class ACCtrackerContextModelSnapshot : ModelSnapshot
    {
        /// <summary>
        /// Entities and navigations are named by strings, not CLR types, so this model stays
        /// readable even if a model class is renamed or removed. Such a change only shows up as a
        /// difference when the next migration is added.
        /// </summary>
        protected override void BuildModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // Stores the Entity Framework Core version string that the model was recorded with.
            modelBuilder.HasAnnotation("ProductVersion", "3.1.3");

            // Car keeps two identifiers. ID is the table's own key, referenced by Driver.carID and
            // Leaderboardline.carID. ACCcarId is a separate plain integer with no key or index on
            // it.
            modelBuilder.Entity("ACCtracker.Models.Tables.Car", b =>
                {
                    // Every table repeats this pattern: an int key named ID whose value the
                    // database assigns on insert.
                    b.Property<int>("ID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<int>("ACCcarId")
                        .HasColumnType("INTEGER");

                    b.Property<int>("carGuid")
                        .HasColumnType("INTEGER");

                    b.Property<int>("carModel")
                        .HasColumnType("INTEGER");

                    b.Property<int>("cupCategory")
                        .HasColumnType("INTEGER");

                    b.Property<int>("nationality")
                        .HasColumnType("INTEGER");

                    b.Property<int>("raceNumber")
                        .HasColumnType("INTEGER");

                    b.Property<int>("teamGuid")
                        .HasColumnType("INTEGER");

                    b.Property<string>("teamName")
                        .HasColumnType("TEXT");

                    b.HasKey("ID");

                    b.ToTable("Car");
                });

            // Currentdriver has the same name and playerId columns as Driver but no carID or
            // driverIndex, and only Leaderboardline refers to it.
            modelBuilder.Entity("ACCtracker.Models.Tables.Currentdriver", b =>
                {
                    b.Property<int>("ID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<string>("firstName")
                        .HasColumnType("TEXT");

                    b.Property<string>("lastName")
                        .HasColumnType("TEXT");

                    b.Property<string>("playerId")
                        .HasColumnType("TEXT");

                    b.Property<string>("shortName")
                        .HasColumnType("TEXT");

                    b.HasKey("ID");

                    b.ToTable("Currentdriver");
                });

            modelBuilder.Entity("ACCtracker.Models.Tables.Driver", b =>
                {
                    b.Property<int>("ID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // carID is nullable, so a Driver row can exist without any Car. The link
                    // itself is declared in the relationship section below, where Car gains the
                    // drivers collection.
                    b.Property<int?>("carID")
                        .HasColumnType("INTEGER");

                    b.Property<int>("driverIndex")
                        .HasColumnType("INTEGER");

                    b.Property<string>("firstName")
                        .HasColumnType("TEXT");

                    b.Property<string>("lastName")
                        .HasColumnType("TEXT");

                    b.Property<string>("playerId")
                        .HasColumnType("TEXT");

                    b.Property<string>("shortName")
                        .HasColumnType("TEXT");

                    b.HasKey("ID");

                    b.HasIndex("carID");

                    b.ToTable("Driver");
                });

            modelBuilder.Entity("ACCtracker.Models.Tables.Lap", b =>
                {
                    b.Property<int>("ID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // ACCcarId and driverIndex identify the car and driver by value only. No
                    // foreign key or index backs them, so the database never checks that a
                    // matching Car or Driver row exists.
                    b.Property<int>("ACCcarId")
                        .HasColumnType("INTEGER");

                    // SessionID is non-nullable and is made required with cascade delete below, so
                    // deleting a Session also deletes its laps.
                    b.Property<int>("SessionID")
                        .HasColumnType("INTEGER");

                    b.Property<int>("driverIndex")
                        .HasColumnType("INTEGER");

                    // The bool isValidForBest is kept in an INTEGER column, like every numeric
                    // field in this model.
                    b.Property<bool>("isValidForBest")
                        .HasColumnType("INTEGER");

                    b.Property<int>("lapNumber")
                        .HasColumnType("INTEGER");

                    // laptime and the three splits are plain int columns. No unit or value
                    // conversion is recorded, so whatever number the code writes is stored as it
                    // is.
                    b.Property<int>("laptime")
                        .HasColumnType("INTEGER");

                    b.Property<int>("split1")
                        .HasColumnType("INTEGER");

                    b.Property<int>("split2")
                        .HasColumnType("INTEGER");

                    b.Property<int>("split3")
                        .HasColumnType("INTEGER");

                    b.HasKey("ID");

                    b.HasIndex("SessionID");

                    b.ToTable("Lap");
                });

            // Leaderboardline carries four nullable foreign keys, each with its own index. Any of
            // them may be null, so a line can be saved before its result, car, driver or timing
            // row is attached.
            modelBuilder.Entity("ACCtracker.Models.Tables.Leaderboardline", b =>
                {
                    b.Property<int>("ID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<int?>("SessionresultID")
                        .HasColumnType("INTEGER");

                    b.Property<int?>("carID")
                        .HasColumnType("INTEGER");

                    b.Property<int>("currentDriverIndex")
                        .HasColumnType("INTEGER");

                    b.Property<int?>("currentdriverID")
                        .HasColumnType("INTEGER");

                    b.Property<int>("driverTotalTime1")
                        .HasColumnType("INTEGER");

                    b.Property<int>("driverTotalTime2")
                        .HasColumnType("INTEGER");

                    b.Property<int>("driverTotalTime3")
                        .HasColumnType("INTEGER");

                    // missingMandatoryPitstop is an int, not a bool, so the column accepts any
                    // integer, not only 0 and 1.
                    b.Property<int>("missingMandatoryPitstop")
                        .HasColumnType("INTEGER");

                    b.Property<int>("penaltiesCounter")
                        .HasColumnType("INTEGER");

                    b.Property<int>("position")
                        .HasColumnType("INTEGER");

                    b.Property<int>("rankingStatus")
                        .HasColumnType("INTEGER");

                    b.Property<int?>("timingID")
                        .HasColumnType("INTEGER");

                    b.HasKey("ID");

                    b.HasIndex("SessionresultID");

                    b.HasIndex("carID");

                    b.HasIndex("currentdriverID");

                    b.HasIndex("timingID");

                    b.ToTable("Leaderboardline");
                });

            modelBuilder.Entity("ACCtracker.Models.Tables.Penalty", b =>
                {
                    b.Property<int>("ID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<int>("ACCcarId")
                        .HasColumnType("INTEGER");

                    b.Property<int>("SessionID")
                        .HasColumnType("INTEGER");

                    b.Property<int>("clearedInLap")
                        .HasColumnType("INTEGER");

                    b.Property<int>("driverIndex")
                        .HasColumnType("INTEGER");

                    // Penalty stores penalty and reason as text alongside the integer penaltyTYPE
                    // and penaltyValue. Nothing in the model ties the text to the numbers.
                    b.Property<string>("penalty")
                        .HasColumnType("TEXT");

                    b.Property<int>("penaltyTYPE")
                        .HasColumnType("INTEGER");

                    b.Property<int>("penaltyValue")
                        .HasColumnType("INTEGER");

                    b.Property<string>("reason")
                        .HasColumnType("TEXT");

                    b.Property<int>("violationInLap")
                        .HasColumnType("INTEGER");

                    b.HasKey("ID");

                    b.HasIndex("SessionID");

                    b.ToTable("Penalty");
                });

            modelBuilder.Entity("ACCtracker.Models.Tables.Session", b =>
                {
                    b.Property<int>("ID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<string>("metaData")
                        .HasColumnType("TEXT");

                    b.Property<int>("raceWeekendIndex")
                        .HasColumnType("INTEGER");

                    b.Property<string>("serverName")
                        .HasColumnType("TEXT");

                    // sessionDate is a DateTime held in a TEXT column, so it is converted to and
                    // from text on every write and read.
                    b.Property<DateTime>("sessionDate")
                        .HasColumnType("TEXT");

                    b.Property<int>("sessionIndex")
                        .HasColumnType("INTEGER");

                    b.Property<string>("sessionJsonFileName")
                        .HasColumnType("TEXT");

                    b.Property<string>("sessionType")
                        .HasColumnType("TEXT");

                    // sessionresultID is nullable, so a Session may have no result row at all.
                    b.Property<int?>("sessionresultID")
                        .HasColumnType("INTEGER");

                    b.Property<string>("trackName")
                        .HasColumnType("TEXT");

                    b.HasKey("ID");

                    b.HasIndex("sessionresultID");

                    b.ToTable("Session");
                });

            // Sessionresult reaches its lines through the leaderboardlines collection, backed by
            // Leaderboardline.SessionresultID. isWetSession and type are plain ints rather than
            // bool or enum columns.
            modelBuilder.Entity("ACCtracker.Models.Tables.Sessionresult", b =>
                {
                    b.Property<int>("ID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<int>("bestSplit1")
                        .HasColumnType("INTEGER");

                    b.Property<int>("bestSplit2")
                        .HasColumnType("INTEGER");

                    b.Property<int>("bestSplit3")
                        .HasColumnType("INTEGER");

                    b.Property<int>("bestlap")
                        .HasColumnType("INTEGER");

                    b.Property<int>("isWetSession")
                        .HasColumnType("INTEGER");

                    b.Property<int>("type")
                        .HasColumnType("INTEGER");

                    b.HasKey("ID");

                    b.ToTable("Sessionresult");
                });

            // Timing rows are reached only through Leaderboardline.timingID. Because that link
            // uses WithMany(), nothing in the model stops several lines from sharing one Timing
            // row. lastSplitId is the only long column, and it is still stored as INTEGER.
            modelBuilder.Entity("ACCtracker.Models.Tables.Timing", b =>
                {
                    b.Property<int>("ID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<int>("bestLap")
                        .HasColumnType("INTEGER");

                    b.Property<int>("bestSplit1")
                        .HasColumnType("INTEGER");

                    b.Property<int>("bestSplit2")
                        .HasColumnType("INTEGER");

                    b.Property<int>("bestSplit3")
                        .HasColumnType("INTEGER");

                    b.Property<int>("lapCount")
                        .HasColumnType("INTEGER");

                    b.Property<int>("lastLap")
                        .HasColumnType("INTEGER");

                    b.Property<int>("lastSplit1")
                        .HasColumnType("INTEGER");

                    b.Property<int>("lastSplit2")
                        .HasColumnType("INTEGER");

                    b.Property<int>("lastSplit3")
                        .HasColumnType("INTEGER");

                    b.Property<long>("lastSplitId")
                        .HasColumnType("INTEGER");

                    b.Property<int>("penaltyTime")
                        .HasColumnType("INTEGER");

                    b.Property<int>("raceBestLapRank")
                        .HasColumnType("INTEGER");

                    b.Property<int>("totalTime")
                        .HasColumnType("INTEGER");

                    b.HasKey("ID");

                    b.ToTable("Timing");
                });

            // Relationships start here and rely on every entity above being declared first. Driver
            // to Car is optional because carID is nullable. No OnDelete is given, so the default
            // delete behaviour for optional links applies.
            modelBuilder.Entity("ACCtracker.Models.Tables.Driver", b =>
                {
                    b.HasOne("ACCtracker.Models.Tables.Car", "car")
                        .WithMany("drivers")
                        .HasForeignKey("carID");
                });

            // The null navigation name means Lap has no property pointing back to its Session;
            // only Session.laps reaches it. IsRequired matches the non-nullable SessionID column.
            modelBuilder.Entity("ACCtracker.Models.Tables.Lap", b =>
                {
                    b.HasOne("ACCtracker.Models.Tables.Session", null)
                        .WithMany("laps")
                        .HasForeignKey("SessionID")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            // Only the Sessionresult link has an inverse collection. The car, currentdriver and
            // timing links use WithMany() with no navigation, so Car, Currentdriver and Timing
            // cannot list the lines that use them.
            modelBuilder.Entity("ACCtracker.Models.Tables.Leaderboardline", b =>
                {
                    b.HasOne("ACCtracker.Models.Tables.Sessionresult", null)
                        .WithMany("leaderboardlines")
                        .HasForeignKey("SessionresultID");

                    // This second link to Car is independent of Driver.carID. A line's car and the
                    // drivers attached to that car are joined only through the shared Car row.
                    b.HasOne("ACCtracker.Models.Tables.Car", "car")
                        .WithMany()
                        .HasForeignKey("carID");

                    b.HasOne("ACCtracker.Models.Tables.Currentdriver", "currentdriver")
                        .WithMany()
                        .HasForeignKey("currentdriverID");

                    b.HasOne("ACCtracker.Models.Tables.Timing", "timing")
                        .WithMany()
                        .HasForeignKey("timingID");
                });

            // Penalty has the same shape as Lap. Its rows belong to a Session through a required
            // key, are reached only through Session.penalties, and are deleted along with that
            // Session.
            modelBuilder.Entity("ACCtracker.Models.Tables.Penalty", b =>
                {
                    b.HasOne("ACCtracker.Models.Tables.Session", null)
                        .WithMany("penalties")
                        .HasForeignKey("SessionID")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            // Session points to Sessionresult through the sessionresult navigation. Because this
            // uses WithMany() with no collection, several sessions may share one result row, and a
            // result cannot list its sessions.
            modelBuilder.Entity("ACCtracker.Models.Tables.Session", b =>
                {
                    b.HasOne("ACCtracker.Models.Tables.Sessionresult", "sessionresult")
                        .WithMany()
                        .HasForeignKey("sessionresultID");
                });
#pragma warning restore 612, 618
        }
    }
}
