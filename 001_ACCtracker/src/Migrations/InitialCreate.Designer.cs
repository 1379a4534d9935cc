#pragma warning disable CS1591
using System;
using Microsoft.EntityFrameworkCore;

namespace ACCtracker.Migrations
{
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(global::ACCtracker.Data.ACCtrackerContext))]
    [Microsoft.EntityFrameworkCore.Migrations.Migration("20200514155114_InitialCreate")]
    partial class InitialCreate
    {
        protected override void BuildTargetModel(Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder)
        {
            modelBuilder
                .HasAnnotation("ProductVersion", "3.1.3");

            modelBuilder.Entity("ACCtracker.Models.Tables.Car", b =>
                {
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

                    b.Property<int>("ACCcarId")
                        .HasColumnType("INTEGER");

                    b.Property<int>("SessionID")
                        .HasColumnType("INTEGER");

                    b.Property<int>("driverIndex")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("isValidForBest")
                        .HasColumnType("INTEGER");

                    b.Property<int>("lapNumber")
                        .HasColumnType("INTEGER");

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

                    b.Property<DateTime>("sessionDate")
                        .HasColumnType("TEXT");

                    b.Property<int>("sessionIndex")
                        .HasColumnType("INTEGER");

                    b.Property<string>("sessionJsonFileName")
                        .HasColumnType("TEXT");

                    b.Property<string>("sessionType")
                        .HasColumnType("TEXT");

                    b.Property<int?>("sessionresultID")
                        .HasColumnType("INTEGER");

                    b.Property<string>("trackName")
                        .HasColumnType("TEXT");

                    b.HasKey("ID");

                    b.HasIndex("sessionresultID");

                    b.ToTable("Session");
                });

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

            modelBuilder.Entity("ACCtracker.Models.Tables.Driver", b =>
                {
                    b.HasOne("ACCtracker.Models.Tables.Car", "car")
                        .WithMany("drivers")
                        .HasForeignKey("carID");
                });

            modelBuilder.Entity("ACCtracker.Models.Tables.Lap", b =>
                {
                    b.HasOne("ACCtracker.Models.Tables.Session", null)
                        .WithMany("laps")
                        .HasForeignKey("SessionID")
                        .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("ACCtracker.Models.Tables.Leaderboardline", b =>
                {
                    b.HasOne("ACCtracker.Models.Tables.Sessionresult", null)
                        .WithMany("leaderboardlines")
                        .HasForeignKey("SessionresultID");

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

            modelBuilder.Entity("ACCtracker.Models.Tables.Penalty", b =>
                {
                    b.HasOne("ACCtracker.Models.Tables.Session", null)
                        .WithMany("penalties")
                        .HasForeignKey("SessionID")
                        .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();
                });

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
