using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using NUnit.Framework;

namespace Reporting.Web.Tests
{
    /// <summary>
    /// The rules the site's jobs rest on: who may enter, what the administrators may not undo, which settings are
    /// refused, and the scheduler's own runs.
    /// </summary>
    [TestFixture]
    public class RuleTests
    {
        [Test]
        public void OnlySignedInUsersEnterAndReportsNeedTheLicence()
        {
            var stranger = new Browser();
            var page = stranger.Get("Security/RoleGroups");
            Assert.AreEqual(HttpStatusCode.Found, page.Status);
            StringAssert.StartsWith("/Account/LogOn", page.Location.OriginalString);

            var wrong = stranger.Post("Account/LogOn", "name", "rs", "password", "wrong", "rememberMe", "false");
            Assert.AreEqual(HttpStatusCode.OK, wrong.Status);
            StringAssert.Contains("id=\"error\"", wrong.Text);
            Assert.AreEqual(HttpStatusCode.Found, stranger.Get("Security/RoleGroups").Status);

            // The licence of the reports is read from the video-surveillance database, which is not here: the user
            // sees the licence's refusal.
            var reports = Browser.SignedIn().Get("MultiReport/Index");
            Assert.AreNotEqual(HttpStatusCode.OK, reports.Status);
            StringAssert.Contains("System.ComponentModel.LicenseException", reports.Text);
        }

        [Test]
        public void BuiltInUserAndGroupStayAdministrators()
        {
            var browser = Browser.SignedIn();
            // The administrators' group is the first the site makes.
            var administrators = browser.Get("Security/GetRoleGroupsForUser?username=rs").First("\\{\"id\":\"([^\"]+)\",\"name\":\"[^\"]+\",\"description\":\"[^\"]+\",\"member\":true");
            browser.Post("Security/CreateRoleGroup", "name", "Guests", "description", "Guests", "roleList", "Administrator");

            StringAssert.Contains("\"success\":false", browser.Post("Security/SaveRoleGroupsForUser", "username", "rs", "roles", "Guests").Text);
            StringAssert.Contains("\"success\":false", browser.Post("Security/SaveUsersInRole", "role", administrators).Text);
            StringAssert.Contains("\"success\":false", browser.Post("Security/DeleteRoleGroup", "id", administrators).Text);
            StringAssert.Contains("\"success\":false", browser.Post("Security/UpdateRoleGroup", "id", administrators, "name", administrators, "description", "x", "roleList", "Nothing").Text);

            StringAssert.Contains("\"member\":true", browser.Get("Security/GetRoleGroupsForUser?username=rs").Text);
            StringAssert.Contains("\"success\":true", browser.Post("Security/DeleteRoleGroup", "id", "Guests").Text);
        }

        [Test]
        public void MailSettingsOutOfRangeAreNotSaved()
        {
            var browser = Browser.SignedIn();
            browser.Post("Mail/EmailSettings", "Email", "reports@example.org", "Host", "127.0.0.1", "Port", "2527",
                "UserName", "mailer", "UserPassword", "secret", "EnableSSL", "false", "AddMailBody", "false");

            var refused = browser.Post("Mail/EmailSettings", "Email", "not an address", "Host", "127.0.0.1", "Port", "0",
                "UserName", "mailer", "UserPassword", "secret", "EnableSSL", "false", "AddMailBody", "false");

            StringAssert.DoesNotContain("saveResult", refused.Text);
            StringAssert.Contains("validation-summary-errors", refused.Text);
            StringAssert.Contains("value=\"2527\"", browser.Get("Mail/EmailSettings").Text);
        }

        [Test]
        public void MissingTaskFoldersAreNamed()
        {
            var browser = Browser.SignedIn();
            var existing = Site.NewFolder();
            var missing = Path.Combine(existing, "missing");

            var answer = browser.Get("Task/ValidateFolders?folders=" + Uri.EscapeDataString(existing + ";" + missing)).Text;

            StringAssert.Contains("\"result\":false", answer);
            StringAssert.Contains(":\\n" + missing + "\\n", answer);
        }

        [Test]
        public void ProfileEmailIsTheNewTasksAddress()
        {
            var browser = Browser.SignedIn();

            Assert.AreEqual(HttpStatusCode.Found, browser.Post("Account/Profile", "Lang", "ru-RU", "ShowTitlesOnVideo", "false", "Email", "rs@example.org").Status);

            StringAssert.Contains("value=\"rs@example.org\"", browser.Get("Account/Profile").Text);
            StringAssert.Contains("rs@example.org</textarea>", browser.Get("Task/Create").Text);
        }

        [Test]
        public void SchedulerRunsActiveTasksByItself()
        {
            var browser = Browser.SignedIn();
            var folder = Site.NewFolder();

            Scheduling.CreateTask(browser, "Scheduled visits", 2, "", folder, true);

            var deadline = DateTime.Now.AddSeconds(75);
            while (!Directory.GetFiles(folder).Any() && DateTime.Now < deadline)
                Thread.Sleep(500);
            Thread.Sleep(500);
            Assert.AreEqual("Visits of 2 days", File.ReadAllText(Directory.GetFiles(folder).Single()));
        }
    }
}
