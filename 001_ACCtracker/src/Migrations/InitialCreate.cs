/*
 * Builds the whole database schema for the app as an Entity Framework Core migration against
 * SQLite, with nine tables joined by foreign keys. Up creates the four tables that reference
 * nothing (Car, Currentdriver, Sessionresult, Timing) first. It then creates Driver, Session and
 * Leaderboardline, which point at those, and then Lap and Penalty, which point at Session. Last,
 * it adds one index per foreign key column. Down undoes this in the opposite direction, dropping
 * tables that hold foreign keys before the tables they name.
 */
using System;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace ACCtracker.Migrations
{
    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// Creates the tables in an order where every principal table is created before any table
        /// whose foreign key names it. Inserting a new table means placing it after everything it
        /// references and before anything that references it.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Each ID is an autoincrementing primary key through the SQLite annotation, so inserts
            // leave it unset. The int columns here are non-nullable, so a row gets 0 when no value
            // is supplied. teamName is the only column that can be null. Driver.carID and
            // Leaderboardline.carID point at this table.
            migrationBuilder.CreateTable(
                name: "Car",
                columns: table => new
                {
                    ID = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    ACCcarId = table.Column<int>(nullable: false),
                    raceNumber = table.Column<int>(nullable: false),
                    carModel = table.Column<int>(nullable: false),
                    cupCategory = table.Column<int>(nullable: false),
                    teamName = table.Column<string>(nullable: true),
                    nationality = table.Column<int>(nullable: false),
                    carGuid = table.Column<int>(nullable: false),
                    teamGuid = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Car", x => x.ID);
                });

            // All four name and player columns are nullable strings. Only
            // Leaderboardline.currentdriverID points at this table. The designer model maps it as
            // a single reference with no collection back from Currentdriver.
            migrationBuilder.CreateTable(
                name: "Currentdriver",
                columns: table => new
                {
                    ID = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    shortName = table.Column<string>(nullable: true),
                    firstName = table.Column<string>(nullable: true),
                    lastName = table.Column<string>(nullable: true),
                    playerId = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Currentdriver", x => x.ID);
                });

            // isWetSession is stored as a plain int rather than a bool, unlike Lap.isValidForBest,
            // so code reading it compares numbers. Two tables point at Sessionresult:
            // Session.sessionresultID and Leaderboardline.SessionresultID.
            migrationBuilder.CreateTable(
                name: "Sessionresult",
                columns: table => new
                {
                    ID = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    type = table.Column<int>(nullable: false),
                    bestSplit1 = table.Column<int>(nullable: false),
                    bestSplit2 = table.Column<int>(nullable: false),
                    bestSplit3 = table.Column<int>(nullable: false),
                    bestlap = table.Column<int>(nullable: false),
                    isWetSession = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Sessionresult", x => x.ID);
                });

            // lastSplitId is the only 64-bit (long) column in the schema. SQLite's INTEGER type
            // holds both it and the 32-bit ints, so the column type is the same and only the CLR
            // type differs. Leaderboardline.timingID is the only reference to this table.
            migrationBuilder.CreateTable(
                name: "Timing",
                columns: table => new
                {
                    ID = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    lastLap = table.Column<int>(nullable: false),
                    bestLap = table.Column<int>(nullable: false),
                    lastSplit1 = table.Column<int>(nullable: false),
                    lastSplit2 = table.Column<int>(nullable: false),
                    lastSplit3 = table.Column<int>(nullable: false),
                    bestSplit1 = table.Column<int>(nullable: false),
                    bestSplit2 = table.Column<int>(nullable: false),
                    bestSplit3 = table.Column<int>(nullable: false),
                    totalTime = table.Column<int>(nullable: false),
                    penaltyTime = table.Column<int>(nullable: false),
                    raceBestLapRank = table.Column<int>(nullable: false),
                    lastSplitId = table.Column<long>(nullable: false),
                    lapCount = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Timing", x => x.ID);
                });

            // carID is nullable, so a Driver row can exist with no car. In the designer model it
            // backs the Car.drivers collection, which gives a car many drivers.
            migrationBuilder.CreateTable(
                name: "Driver",
                columns: table => new
                {
                    ID = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    carID = table.Column<int>(nullable: true),
                    shortName = table.Column<string>(nullable: true),
                    firstName = table.Column<string>(nullable: true),
                    lastName = table.Column<string>(nullable: true),
                    playerId = table.Column<string>(nullable: true),
                    driverIndex = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Driver", x => x.ID);
                    // Restrict means a Car cannot be deleted while any Driver still holds its ID.
                    // Those drivers must be removed or have carID set to null first.
                    table.ForeignKey(
                        name: "FK_Driver_Car_carID",
                        column: x => x.carID,
                        principalTable: "Car",
                        principalColumn: "ID",
                        onDelete: ReferentialAction.Restrict);
                });

            // sessionDate is a non-null DateTime, which the designer model stores in a TEXT
            // column. sessionresultID is nullable, so a session can be saved before or without its
            // result.
            migrationBuilder.CreateTable(
                name: "Session",
                columns: table => new
                {
                    ID = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    sessionresultID = table.Column<int>(nullable: true),
                    sessionJsonFileName = table.Column<string>(nullable: true),
                    sessionDate = table.Column<DateTime>(nullable: false),
                    sessionType = table.Column<string>(nullable: true),
                    trackName = table.Column<string>(nullable: true),
                    sessionIndex = table.Column<int>(nullable: false),
                    raceWeekendIndex = table.Column<int>(nullable: false),
                    metaData = table.Column<string>(nullable: true),
                    serverName = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Session", x => x.ID);
                    // Restrict blocks deleting a Sessionresult that a Session still points at.
                    // Deleting a Session does not remove its Sessionresult. Only Lap and Penalty
                    // cascade from Session.
                    table.ForeignKey(
                        name: "FK_Session_Sessionresult_sessionresultID",
                        column: x => x.sessionresultID,
                        principalTable: "Sessionresult",
                        principalColumn: "ID",
                        onDelete: ReferentialAction.Restrict);
                });

            // Each leaderboard line carries four optional foreign keys. SessionresultID groups
            // lines into the Sessionresult.leaderboardlines collection. carID, currentdriverID and
            // timingID are one-way references with no collection back from Car, Currentdriver or
            // Timing. currentDriverIndex is a plain int and is not a key.
            migrationBuilder.CreateTable(
                name: "Leaderboardline",
                columns: table => new
                {
                    ID = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    carID = table.Column<int>(nullable: true),
                    currentdriverID = table.Column<int>(nullable: true),
                    currentDriverIndex = table.Column<int>(nullable: false),
                    timingID = table.Column<int>(nullable: true),
                    position = table.Column<int>(nullable: false),
                    rankingStatus = table.Column<int>(nullable: false),
                    driverTotalTime1 = table.Column<int>(nullable: false),
                    driverTotalTime2 = table.Column<int>(nullable: false),
                    driverTotalTime3 = table.Column<int>(nullable: false),
                    penaltiesCounter = table.Column<int>(nullable: false),
                    missingMandatoryPitstop = table.Column<int>(nullable: false),
                    SessionresultID = table.Column<int>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Leaderboardline", x => x.ID);
                    // All four constraints on this table use Restrict. A Sessionresult, Car,
                    // Currentdriver or Timing row referenced by any leaderboard line cannot be
                    // deleted until that line is deleted first. Timing and Currentdriver have no
                    // other owner, so removing the line does not remove them.
                    table.ForeignKey(
                        name: "FK_Leaderboardline_Sessionresult_SessionresultID",
                        column: x => x.SessionresultID,
                        principalTable: "Sessionresult",
                        principalColumn: "ID",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Leaderboardline_Car_carID",
                        column: x => x.carID,
                        principalTable: "Car",
                        principalColumn: "ID",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Leaderboardline_Currentdriver_currentdriverID",
                        column: x => x.currentdriverID,
                        principalTable: "Currentdriver",
                        principalColumn: "ID",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Leaderboardline_Timing_timingID",
                        column: x => x.timingID,
                        principalTable: "Timing",
                        principalColumn: "ID",
                        onDelete: ReferentialAction.Restrict);
                });

            // isValidForBest is a bool column, which the designer model gives type INTEGER in
            // SQLite. ACCcarId and driverIndex are plain ints with no foreign key to Car or
            // Driver. Matching a lap to a car or driver is done by value and is not checked by the
            // database.
            migrationBuilder.CreateTable(
                name: "Lap",
                columns: table => new
                {
                    ID = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    driverIndex = table.Column<int>(nullable: false),
                    laptime = table.Column<int>(nullable: false),
                    split1 = table.Column<int>(nullable: false),
                    split2 = table.Column<int>(nullable: false),
                    split3 = table.Column<int>(nullable: false),
                    isValidForBest = table.Column<bool>(nullable: false),
                    lapNumber = table.Column<int>(nullable: false),
                    ACCcarId = table.Column<int>(nullable: false),
                    SessionID = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Lap", x => x.ID);
                    // SessionID is required and cascades. Every Lap belongs to exactly one
                    // Session, and deleting that Session deletes all of its laps in the same
                    // statement.
                    table.ForeignKey(
                        name: "FK_Lap_Session_SessionID",
                        column: x => x.SessionID,
                        principalTable: "Session",
                        principalColumn: "ID",
                        onDelete: ReferentialAction.Cascade);
                });

            // Like Lap, this table ties to a car and driver only through the unchecked ints
            // ACCcarId and driverIndex. violationInLap and clearedInLap are non-null ints, so a
            // penalty not yet cleared still stores a number there.
            migrationBuilder.CreateTable(
                name: "Penalty",
                columns: table => new
                {
                    ID = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    ACCcarId = table.Column<int>(nullable: false),
                    driverIndex = table.Column<int>(nullable: false),
                    violationInLap = table.Column<int>(nullable: false),
                    clearedInLap = table.Column<int>(nullable: false),
                    penalty = table.Column<string>(nullable: true),
                    reason = table.Column<string>(nullable: true),
                    penaltyTYPE = table.Column<int>(nullable: false),
                    penaltyValue = table.Column<int>(nullable: false),
                    SessionID = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Penalty", x => x.ID);
                    // This constraint cascades in the same way as Lap's. Deleting a Session
                    // removes its penalties, and SessionID can never be null.
                    table.ForeignKey(
                        name: "FK_Penalty_Session_SessionID",
                        column: x => x.SessionID,
                        principalTable: "Session",
                        principalColumn: "ID",
                        onDelete: ReferentialAction.Cascade);
                });

            // Every foreign key column gets its own non-unique index, eight in all. Joins and the
            // Restrict and Cascade checks on parent deletes can then find child rows without
            // scanning the table. The indexes need no separate removal in Down because dropping a
            // table drops its indexes.
            migrationBuilder.CreateIndex(
                name: "IX_Driver_carID",
                table: "Driver",
                column: "carID");

            migrationBuilder.CreateIndex(
                name: "IX_Lap_SessionID",
                table: "Lap",
                column: "SessionID");

            migrationBuilder.CreateIndex(
                name: "IX_Leaderboardline_SessionresultID",
                table: "Leaderboardline",
                column: "SessionresultID");

            migrationBuilder.CreateIndex(
                name: "IX_Leaderboardline_carID",
                table: "Leaderboardline",
                column: "carID");

            migrationBuilder.CreateIndex(
                name: "IX_Leaderboardline_currentdriverID",
                table: "Leaderboardline",
                column: "currentdriverID");

            migrationBuilder.CreateIndex(
                name: "IX_Leaderboardline_timingID",
                table: "Leaderboardline",
                column: "timingID");

            migrationBuilder.CreateIndex(
                name: "IX_Penalty_SessionID",
                table: "Penalty",
                column: "SessionID");

            migrationBuilder.CreateIndex(
                name: "IX_Session_sessionresultID",
                table: "Session",
                column: "sessionresultID");
        }

        /// <summary>
        /// Drops Driver, Lap, Leaderboardline and Penalty before the tables they reference, and
        /// Session before Sessionresult. This way no table is dropped while a table that remains
        /// still holds a foreign key to it. A new table added in Up must be placed here so that it
        /// is dropped before every table it references.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "Driver");

            migrationBuilder.DropTable(
                name: "Lap");

            migrationBuilder.DropTable(
                name: "Leaderboardline");

            migrationBuilder.DropTable(
                name: "Penalty");

            migrationBuilder.DropTable(
                name: "Car");

            migrationBuilder.DropTable(
                name: "Currentdriver");

            migrationBuilder.DropTable(
                name: "Timing");

            migrationBuilder.DropTable(
                name: "Session");

            migrationBuilder.DropTable(
                name: "Sessionresult");
        }
    }
}
