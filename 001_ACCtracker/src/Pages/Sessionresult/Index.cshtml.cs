using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using ACCtracker.Models.Tables;
using ACCtracker.Data;

namespace ACCtracker.Pages.Sessionresult
{
    /// <summary>
    /// Detail page for one session with leaderboard, cars, drivers, timings and penalties.
    /// </summary>
    public class IndexModel : PageModel
    {
        // One context per request: a DbContext serves one operation at a time.
        private readonly ACCtrackerContext context;

        public IndexModel(ACCtrackerContext context)
        {
            this.context = context;
        }

        public Session session{get;set;}

        public List<Lap> laps{get;set;}

        //views models
        public Car carModel;
        public Currentdriver currentdriverModel;
        public Leaderboardline leaderboardlineModel;
        public Session sessionModel;
        public ACCtracker.Models.Tables.Sessionresult sessionResultModel;
        public Timing timingModel;
    
        public async Task OnGetAsync(int sessionID)
        {
            //Getting the session from db
            try
            {
                // FirstAsync throws InvalidOperationException when no session has this ID; the
                // catch swallows only that, and an empty Session is shown instead.
                this.session = await context.Session
                    .Where(s => s.ID == sessionID)
                    .Include(s => s.sessionresult)
                    .ThenInclude(sessionresult => sessionresult.leaderboardlines)
                    .ThenInclude(leaderboardlines => leaderboardlines.car)
                    .Include(s => s.sessionresult)
                    .ThenInclude(sessionresult => sessionresult.leaderboardlines)
                    .ThenInclude(leaderboardlines => leaderboardlines.car)
                    .ThenInclude(car => car.drivers)
                    .Include(s => s.sessionresult)
                    .ThenInclude(sessionresult => sessionresult.leaderboardlines)
                    .ThenInclude(leaderboardlines => leaderboardlines.currentdriver)
                    .Include(s => s.sessionresult)
                    .ThenInclude(sessionresult => sessionresult.leaderboardlines)
                    .ThenInclude(leaderboardlines => leaderboardlines.timing)
                    .Include(s => s.penalties)
                    .Include(s => s.laps)
                    .FirstAsync();
            }
            catch (InvalidOperationException)
            {
                //nothing to do... I guess
            }

            //just in case the session var stays null
            if (this.session == null)
            {
                // An empty Session keeps the view from dereferencing null.
                this.session = new Session();
            }
            this.laps = this.session.laps ?? new List<Lap>();
            GC.Collect();
        }
    }
}
