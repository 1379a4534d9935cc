/*
 * Entity Framework Core context that exposes one DbSet per table model, through which the program
 * queries and saves the tracker's cars, drivers, laps, leaderboard lines, penalties, sessions,
 * results and timings.
 */
using ACCtracker.Models.Tables;
using Microsoft.EntityFrameworkCore;

namespace ACCtracker.Data
{
    public class ACCtrackerContext : DbContext
    {
        /// <summary>
        /// Provider and connection settings come entirely from the injected options.
        /// </summary>
        public ACCtrackerContext(DbContextOptions<ACCtrackerContext> options)
            : base(options)
        {
        }

        public DbSet<Car> Car { get; set; }
        public DbSet<Currentdriver> Currentdriver { get; set; }
        public DbSet<Driver> Driver { get; set; }
        public DbSet<Lap> Lap { get; set; }
        public DbSet<Leaderboardline> Leaderboardline { get; set; }
        public DbSet<Penalty> Penalty { get; set; }
        public DbSet<Session> Session { get; set; }
        public DbSet<Sessionresult> Sessionresult { get; set; }
        public DbSet<Timing> Timing { get; set; }
    }
}
