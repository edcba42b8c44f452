// The web services: the stand-in on a free loopback port answers the game's login; without the setting, no server is reached.
using System;
using System.Linq;
using Host;
using Microsoft.AspNetCore.Builder;
using WebServices;
using Xunit;

namespace Tests
{
    /// <summary>A test with its own services instance, which WEB_SERVICES_URL points at until the test ends.</summary>
    public class WithServices : IDisposable
    {
        readonly string saved = Environment.GetEnvironmentVariable("WEB_SERVICES_URL");
        WebApplication app;

        public WithServices() => Serve();

        protected void Serve(string dataFile = null)
        {
            app?.StopAsync().Wait();
            app = WebServicesHost.Start("http://127.0.0.1:0", dataFile);
            Environment.SetEnvironmentVariable("WEB_SERVICES_URL", app.Urls.First());
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("WEB_SERVICES_URL", saved);
            app.StopAsync().Wait();
        }

        /// <summary>Waits (one second at a time) until the object shows the text, as a user waits for a reply.</summary>
        public static string Until(Session s, string path, string text)
        {
            string shown = "";
            for (int i = 0; i < 15 && !shown.Contains(text); i++) shown = s.Do("wait 1", "show " + path);
            return shown;
        }

        protected static Session LogIn(string email, string password)
        {
            var s = Play.Start();
            s.Do("click Join Class", "wait 4", "type Email " + email, "type Password " + password, "click Join Class Window/Login");
            return s;
        }
    }

    public class WebServicesTests : WithServices
    {
        [Fact]
        public void LoginIsAnsweredByTheServicesOnlyWithTheSetting()
        {
            var s = LogIn("sam.okafor@school.example", "defibrillate");
            Assert.Contains("The username or password entered was not valid.", Until(s, "Error Popup", "Login Unsuccessful"));
            s.Do("click Error Popup/Right Button", "wait 2");

            string url = Environment.GetEnvironmentVariable("WEB_SERVICES_URL");
            Environment.SetEnvironmentVariable("WEB_SERVICES_URL", null);
            s.Do("type Password defibrillate7", "click Join Class Window/Login");
            Assert.Contains("unable to connect", Until(s, "Error Popup", "Connection Error"));

            Environment.SetEnvironmentVariable("WEB_SERVICES_URL", url);
            s.Do("click Error Popup/Right Button", "wait 2", "click Join Class Window/Login");
            Assert.Contains("Login Successful", Until(s, "Error Popup", "Login Successful"));
            Assert.Equal("sam.okafor@school.example", ScenarioVariables.user_email);
        }
    }
}
