// Stand-in for the remote web server (PHP scripts, outside services): an ASP.NET Core minimal API on
// 127.0.0.1 mapping every IRoutes class of this assembly, plus GET /upload/<path> for uploaded files.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Serveur {
    public class ServeurLocal : IDisposable {
        private WebApplication app;

        public string Adresse { get; private set; }
        public Base Base { get; private set; }

        // Starts the server on http://127.0.0.1:<port> (0 = a free port), seeded from fichierDonnees
        // (null = the donnees.json shipped beside this assembly, "" = no seed).
        public static ServeurLocal Demarrer(string fichierDonnees = null, int port = 0) {
            var serveur = new ServeurLocal();
            serveur.Base = new Base();
            if (fichierDonnees == null) {
                string parDefaut = Path.Combine(AppContext.BaseDirectory, "donnees.json");
                if (File.Exists(parDefaut)) fichierDonnees = parDefaut;
            }
            if (!string.IsNullOrEmpty(fichierDonnees)) serveur.Base.Charger(fichierDonnees);

            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory, Args = new string[0] });
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls("http://127.0.0.1:" + port);
            builder.WebHost.ConfigureKestrel(o => o.Limits.MaxRequestBodySize = null);
            builder.Services.Configure<FormOptions>(o => {
                o.MultipartBodyLengthLimit = long.MaxValue;
                o.ValueLengthLimit = int.MaxValue;
                o.ValueCountLimit = int.MaxValue;
            });
            var app = builder.Build();
            serveur.app = app;
            var b = serveur.Base;

            // A route that fails answers 500 and says why on the console (the host's logging is off).
            app.Use(async (HttpContext ctx, Func<System.Threading.Tasks.Task> suite) => {
                try {
                    await suite();
                } catch (Exception e) {
                    Console.WriteLine("Serveur: erreur sur " + ctx.Request.Method + " " + ctx.Request.Path + ": " + e);
                    if (!ctx.Response.HasStarted) ctx.Response.StatusCode = 500;
                }
            });

            app.MapGet("/upload/{**chemin}", (string chemin) => {
                string racine = Path.GetFullPath(b.DossierFichiers);
                string fichier = Path.GetFullPath(Path.Combine(racine, Uri.UnescapeDataString(chemin ?? "")));
                if (!fichier.StartsWith(racine + Path.DirectorySeparatorChar) || !File.Exists(fichier)) return Results.NotFound();
                return Results.File(fichier, "application/octet-stream");
            });

            foreach (var type in typeof(ServeurLocal).Assembly.GetTypes()
                         .Where(t => typeof(IRoutes).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract)
                         .OrderBy(t => t.FullName)) {
                var routes = (IRoutes)Activator.CreateInstance(type);
                routes.Map(app, b);
            }

            // Two route files answering the same script would fail at request time: said at start.
            var cles = ((IEndpointRouteBuilder)app).DataSources.SelectMany(d => d.Endpoints).OfType<RouteEndpoint>()
                .SelectMany(e => (e.Metadata.GetMetadata<IHttpMethodMetadata>()?.HttpMethods ?? new[] { "*" }).Select(m => m + " " + e.RoutePattern.RawText));
            foreach (var doublon in cles.GroupBy(c => c, StringComparer.OrdinalIgnoreCase).Where(g => g.Count() > 1)) {
                Console.WriteLine("Serveur: route definie plusieurs fois: " + doublon.Key);
            }

            // A script no route answers: said on the console, so a missing route shows.
            app.MapFallback("{**chemin}", (HttpContext ctx) => {
                Console.WriteLine("Serveur: aucune route pour " + ctx.Request.Method + " " + ctx.Request.Path);
                return Results.NotFound();
            });

            app.StartAsync().GetAwaiter().GetResult();
            string adresse = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            serveur.Adresse = adresse.TrimEnd('/') + "/";
            return serveur;
        }

        public void Dispose() {
            if (app == null) return;
            // Off the caller's context: the engine's main-thread context only runs while frames do.
            System.Threading.Tasks.Task.Run(() => app.StopAsync()).GetAwaiter().GetResult();
            ((IDisposable)app).Dispose();
            app = null;
        }
    }
}
