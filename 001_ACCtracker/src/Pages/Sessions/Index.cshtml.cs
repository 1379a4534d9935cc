/*
 * Loads every session, newest first, and builds option lists for four filters: server, track,
 * session type and latest date. Each filter value is bound from the query string. When it is
 * absent, the value kept in TempData from an earlier request is reused, and the value in effect is
 * stored back. The option lists come from distinct column values in the database. Track and type
 * labels are mapped through lookups while their values keep the stored strings.
 */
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

namespace ACCtracker.Pages.Sessions
{ 
    public class IndexModel : PageModel
    {
        // One context per request: a DbContext serves one operation at a time.
        private readonly ACCtrackerContext context;

        public IndexModel(ACCtrackerContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// This stays empty rather than null after OnGetAsync, because the fallback at the end of
        /// the handler guarantees a list.
        /// </summary>
        public List<Session> sessions;
        public Session sessionModel;

        //constants to assign to "All..." options in filters
        public const string Allservers = "All servers";
        /// <summary>
        /// These are fixed labels for the "All..." choice of each filter, matching the comment
        /// above them.
        /// </summary>
        public const string Alltracks = "All tracks";
        public const string Alltypes = "All types";
        public const string Alldates = "All dates";

        /*
         * Filters and filter lists for the index page
         *             
         * Server
         */
        [BindProperty(SupportsGet = true)]
        public string serverSelected { get; set; }
        /// <summary>
        /// TempData values are normally dropped after being read. TempData.Keep() in OnGetAsync
        /// retains them for the next request.
        /// </summary>
        [TempData]
        public string lastServerSelected { get; set; }
        public SelectList serversList;
        
        /*
        * Track
        */
        [BindProperty(SupportsGet = true)]
        public string trackSelected { get; set; }
        [TempData]
        public string lastTrackSelected { get; set; }
        public SelectList trackList;
        
        /*
        * Session type
        */
        [BindProperty(SupportsGet = true)]
        public string typeSelected { get; set; }
        [TempData]
        public string lastTypeSelected { get; set; }
        public SelectList typeList;
        
        /*
        * Max date to retrieve sessions
        */
        [BindProperty(SupportsGet = true)]
        public string dateMaxSelected { get; set; }
        [TempData]
        public string lastDateMaxSelected { get; set; }
        public SelectList dateMaxList;
        
        public async Task OnGetAsync()
        {
            //filters handling code
            serverSelected = serverSelected == null ? lastServerSelected : serverSelected;
            // The effective value is written back to TempData. So after a request with
            // ?serverSelected=X, a later request without that parameter still gets X.
            lastServerSelected = serverSelected;
            
            trackSelected = trackSelected == null ? lastTrackSelected : trackSelected;
            lastTrackSelected = trackSelected;
            
            typeSelected = typeSelected == null ? lastTypeSelected : typeSelected;
            lastTypeSelected = typeSelected;
            
            dateMaxSelected = dateMaxSelected == null ? lastDateMaxSelected : dateMaxSelected;
            lastDateMaxSelected = dateMaxSelected;

            //persist the new filters selected by user in the TempData
            TempData.Keep();

            //Getting the sessions from db
            try
            {
                // Every session row is read with its sessionresult included, sorted by sessionDate
                // descending. No filter value narrows this query.
                sessions = await context.Session.Include(session => session.sessionresult)
                .OrderByDescending(s => s.sessionDate).ToListAsync();

                //filters lists initialization
                var fServerList = await context.Session.OrderBy(s => s.serverName)
                    .Select(s => s.serverName)
                    .Distinct().ToListAsync();
                // If a query before this line throws, this list and the later ones stay null.
                this.serversList = new SelectList(fServerList);
            
                var fTrackList = await context.Session.OrderBy(s => s.trackName)
                    .Select(s => s.trackName)
                    .Distinct().ToListAsync();
                this.trackList = new SelectList(fTrackList);

                foreach(var track in this.trackList)
                {
                    // The value keeps the raw track name from the database, while the text becomes
                    // the label returned by Tracks.get.
                    track.Value = track.Text;
                    track.Text = Tracks.get(track.Text);
                }
            
                var fTypeList = await context.Session.OrderBy(s => s.sessionType)
                    .Select(s => s.sessionType)
                    .Distinct().ToListAsync();
                this.typeList = new SelectList(fTypeList);

                foreach(var type in this.typeList)
                {
                    // The value keeps the stored session type, and the text shows the label from
                    // SessionTypes.get.
                    type.Value = type.Text;
                    type.Text = SessionTypes.get(type.Text);
                }

                List<string> dates = new List<string>();
                // Only the date part of each sessionDate is taken, so several sessions on the same
                // day give one entry, newest day first.
                var dateMaxParse = await context.Session
                    .Select(s => s.sessionDate.Date)
                    .Distinct().OrderByDescending(d => d).ToListAsync();
                foreach(var date in dateMaxParse)
                {
                    // The format is a two-digit day, the month abbreviation of the current
                    // culture, and a four-digit year.
                    dates.Add(date.ToString("dd-MMM-yyyy"));
                }
                this.dateMaxList = new SelectList(dates);
            }
            catch (Exception)
            {
                //nothing to do... I guess
            }

            //just in case the sessions list stays null when state is "Send jsons" or things that could go wrong...
            if (sessions == null)
            {
                // If the sessions query failed, this gives the page an empty list to enumerate
                // instead of null.
                sessions = new List<Session>();
            }
            // A full garbage collection is forced at the end of every request.
            GC.Collect();
        }
    }
}
