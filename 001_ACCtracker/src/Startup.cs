using ACCtracker.Data;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace ACCtracker
{
    /// <summary>
    /// Services and request pipeline of the web server. It is built with the host, so the host's
    /// configuration reaches Program here before Main reads the settings.
    /// </summary>
    public class Startup
    {
        public Startup(IConfiguration configuration)
        {
            Program.configuration = configuration;
        }

        public void ConfigureServices(IServiceCollection services)
        {
            services.AddRazorPages();
            // The connection string is read when the options are first resolved, after Main has
            // set it from the settings.
            services.AddDbContext<ACCtrackerContext>(options => options.UseSqlite(Program.ACCtrackerConnectionString));
        }

        public void Configure(IApplicationBuilder app, IWebHostEnvironment env)
        {
            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }
            else
            {
                app.UseExceptionHandler("/Error");
            }

            app.UseRouting();

            app.UseEndpoints(endpoints =>
            {
                endpoints.MapRazorPages();
            });
        }
    }
}
