// Stand-in for the game's login, class-info and licence web services, answering from data.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace WebServices
{
    /// <summary>
    /// Answers three POST routes from data read once from a JSON file, by default data.json beside
    /// the assembly. Load throws on a class title over 99 characters, an assignment whose scenario
    /// is not in the set, a name with a comma, or a due date not in yyyy-MM-dd form. Services
    /// answers login and class requests under a lock on the one shared ServiceData, comparing
    /// emails without regard to case. ClassInfo takes the first flag set to "true" in the order
    /// check, join, leave, getassignmentinfo. Start runs the app quietly in the calling process and
    /// returns once it listens, while Main blocks in Run.
    /// </summary>
    public class Account
    {
        public string email { get; set; }
        public string password { get; set; }
    }

    public class Assignment
    {
        public int id { get; set; }
        public string scenario { get; set; }
        public string name { get; set; }
        public string due { get; set; }
        public bool hidden { get; set; }
    }

    public class SchoolClass
    {
        public int id { get; set; }
        public string title { get; set; }
        public List<string> members { get; set; } = new List<string>();
        public List<Assignment> assignments { get; set; } = new List<Assignment>();
    }

    public class ServiceData
    {
        public List<Account> accounts { get; set; } = new List<Account>();
        public List<SchoolClass> classes { get; set; } = new List<SchoolClass>();

        // The scenario class names the game can start (MainMenu.GetScene).
        private static readonly HashSet<string> Scenarios = new HashSet<string>
        {
            "CardiacBradycardia", "CardiacArrest", "CardiacChestPain", "CardiacTachycardia", "EndocrineHypoglycemia",
            "ImmunologyAnaphylaxis", "NeurologicalSeizure", "NeurologicalStroke", "RespiratoryAsthma", "ToxicologyOpioidOverdose"
        };

        public static ServiceData Load(string path)
        {
            var options = new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            var data = JsonSerializer.Deserialize<ServiceData>(File.ReadAllText(path), options);
            foreach (var c in data.classes)
            {
                // The reply carries the title's length in two digits, and values are comma-separated.
                if (c.title.Length > 99)
                {
                    throw new InvalidDataException("Class title longer than 99 characters: " + c.title);
                }
                foreach (var a in c.assignments)
                {
                    if (!Scenarios.Contains(a.scenario))
                    {
                        throw new InvalidDataException("Assignment " + a.id + " names an unknown scenario: " + a.scenario);
                    }
                    if (a.name.Contains(',') || !DateTime.TryParseExact(a.due, "yyyy-MM-dd", null, System.Globalization.DateTimeStyles.None, out _))
                    {
                        throw new InvalidDataException("Assignment " + a.id + " needs a name without commas and a yyyy-MM-dd due date.");
                    }
                }
            }
            return data;
        }
    }

    // The replies, computed from the data; join and leave change the data in memory only.
    public class Services
    {
        private readonly ServiceData data;

        public Services(ServiceData data)
        {
            this.data = data;
        }

        private static bool SameEmail(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        public string Login(string email, string password)
        {
            lock (data)
            {
                bool match = data.accounts.Any(a => SameEmail(a.email, email) && a.password == password);
                return match ? "SUCCESS" : "FAIL";
            }
        }

        public string ClassInfo(IFormCollection form)
        {
            string email = form["user_email"];
            lock (data)
            {
                SchoolClass named = int.TryParse(form["class_id"], out int id) ? data.classes.FirstOrDefault(c => c.id == id) : null;
                SchoolClass current = data.classes.FirstOrDefault(c => c.members.Any(m => SameEmail(m, email)));
                if (form["check_class"] == "true")
                {
                    return current == null ? "NO CLASS" : "EXISTS" + current.id;
                }
                if (form["join_class"] == "true")
                {
                    if (named == null)
                    {
                        return "NO CLASS";
                    }
                    if (current == named)
                    {
                        return "EXISTS";
                    }
                    if (!data.accounts.Any(a => SameEmail(a.email, email)))
                    {
                        return "UNKNOWN USER";
                    }
                    // One class per user: joining another class leaves the current one.
                    current?.members.RemoveAll(m => SameEmail(m, email));
                    named.members.Add(email);
                    return "ADDED";
                }
                if (form["leave_class"] == "true")
                {
                    if (named == null || named != current)
                    {
                        return "You are not a member of this class.";
                    }
                    named.members.RemoveAll(m => SameEmail(m, email));
                    return "SUCCESS";
                }
                if (form["getassignmentinfo"] == "true")
                {
                    if (named == null)
                    {
                        return "NO CLASS";
                    }
                    if (named != current)
                    {
                        return "NOT A MEMBER";
                    }
                    if (named.assignments.Count == 0)
                    {
                        return "NO ASSIGNMENTS" + named.title;
                    }
                    var values = named.assignments.SelectMany(a => new[] { a.id.ToString(), a.scenario, a.name, a.due, a.hidden ? "1" : "0" });
                    return "RESULTS" + string.Join(",", values) + "," + named.title + named.title.Length.ToString("00");
                }
                return "UNKNOWN REQUEST";
            }
        }
    }

    public static class WebServicesHost
    {
        public static void Main(string[] args)
        {
            Build(args, null).Run();
        }

        // Starts the services in this process on the given URL (port 0 picks a free one) and
        // returns once they listen; the bound address is in the returned app's Urls.
        public static WebApplication Start(string url, string dataFile = null)
        {
            WebApplication app = Build(new[] { "--urls", url }, dataFile, quiet: true);
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        public static WebApplication Build(string[] args, string dataFile, bool quiet = false)
        {
            var builder = WebApplication.CreateBuilder(args);
            if (quiet)
            {
                builder.Logging.ClearProviders();
            }
            WebApplication app = builder.Build();
            string path = dataFile ?? Path.Combine(Path.GetDirectoryName(typeof(WebServicesHost).Assembly.Location), "data.json");
            var services = new Services(ServiceData.Load(path));

            app.MapPost("/websvcs/loginlink.php", async (HttpRequest request) =>
            {
                IFormCollection form = await ReadForm(request);
                return Results.Text(services.Login(form["email"], form["password"]), "text/plain");
            });
            app.MapPost("/websvcs/class_info.php", async (HttpRequest request) =>
            {
                return Results.Text(services.ClassInfo(await ReadForm(request)), "text/plain");
            });
            // The licence server stand-in refuses every key: none is made or accepted here.
            app.MapPost("/websvcs/validate.php", () => Results.Text("NoKey", "text/plain"));
            return app;
        }

        private static async Task<IFormCollection> ReadForm(HttpRequest request)
        {
            return request.HasFormContentType ? await request.ReadFormAsync() : FormCollection.Empty;
        }
    }
}
