using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using NUnit.Framework;

namespace Reporting.Web.Tests
{
    /// <summary>
    /// One test a task of the reporting site (log on, users and roles, mail and general settings, rules, schedules and tasks, the scheduler's keep-alive), each through the running site.
    /// </summary>
    [TestFixture]
    public class JobTests
    {
        [Test]
        public void LogOnPageSignsTheBuiltInUserIn()
        {
            var browser = new Browser();
            StringAssert.Contains("name=\"password\"", browser.Get("Account/LogOn").Text);
            Assert.AreEqual(HttpStatusCode.Found, browser.Get("Account/Profile").Status);

            var signedIn = browser.Post("Account/LogOn", "name", "rs", "password", "rs", "rememberMe", "false");

            Assert.AreEqual(HttpStatusCode.Found, signedIn.Status);
            Assert.AreEqual(HttpStatusCode.OK, browser.Get("Account/Profile").Status);
        }

        [Test]
        public void SiteRegistersThePluginsDeployedInItsBin()
        {
            Browser.SignedIn();

            lock (Site.HostOutput)
            {
                foreach (var plugin in new[] { "CommonReports", "AccessManager", "Auto", "Pos" })
                    StringAssert.Contains("Plug-in \"" + plugin + "\" added.", Site.HostOutput.ToString());
            }
        }

        [Test]
        public void AdministratorGivesAUserAnotherRoleGroup()
        {
            var browser = Browser.SignedIn();
            StringAssert.Contains("<td>rs</td>", browser.Get("Security/MembershipUsers").Text);

            StringAssert.Contains("\"success\":true", browser.Post("Security/CreateRoleGroup", "name", "Operators", "description", "Shift operators", "roleList", "Administrator").Text);
            // A group may be saved with no role ticked yet.
            StringAssert.Contains("\"success\":true", browser.Post("Security/CreateRoleGroup", "name", "Visitors", "description", "No rights yet").Text);
            var administrators = browser.Get("Security/GetRoleGroupsForUser?username=rs").First("\"id\":\"([^\"]+)\",\"name\":\"[^\"]+\",\"description\":\"[^\"]+\",\"member\":true");
            Assert.AreEqual("true", browser.Post("Security/SaveRoleGroupsForUser", "username", "rs", "roles", administrators, "roles", "Operators").Text);

            var roleGroups = browser.Get("Security/RoleGroups");
            Assert.AreEqual(HttpStatusCode.OK, roleGroups.Status);
            StringAssert.Contains("<td>Operators</td><td>Shift operators</td>", roleGroups.Text);
            // The user now holds the Administrator role through two groups.
            var users = browser.Get("Security/MembershipUsers");
            Assert.AreEqual(HttpStatusCode.OK, users.Status);
            var groupsOfUser = users.Last("<td>rs</td><td></td><td>([^<]*)</td>").Split(new[] { "; " }, StringSplitOptions.None);
            CollectionAssert.AreEquivalent(new[] { administrators, "Operators" }, groupsOfUser);
        }

        [Test]
        public void MailSettingsAreSaved()
        {
            var browser = Browser.SignedIn();

            var saved = browser.Post("Mail/EmailSettings", "Email", "reports@example.org", "Host", "127.0.0.1", "Port", "2526",
                "UserName", "mailer", "UserPassword", "secret", "EnableSSL", "false", "AddMailBody", "true");

            StringAssert.Contains("id=\"saveResult\" class=\"success\"", saved.Text);
            var page = browser.Get("Mail/EmailSettings").Text;
            StringAssert.Contains("id=\"Port\" name=\"Port\" type=\"text\" value=\"2526\"", page);
            StringAssert.Contains("value=\"reports@example.org\"", page);
        }

        [Test]
        public void SharedSettingIsSaved()
        {
            var browser = Browser.SignedIn();

            StringAssert.Contains("\"Result\":true", browser.Post("General/CommonListViewVariants", "number", "3").Text);

            StringAssert.Contains("name=\"number\" type=\"text\" value=\"3\"", browser.Get("General/SharedSettings").Text);
        }

        [Test]
        public void TaskSendsTheRuleReportByMailAndToAFolder()
        {
            var browser = Browser.SignedIn();
            using (var smtp = new SmtpSink())
            {
                browser.Post("Mail/EmailSettings", "Email", "reports@example.org", "Host", "127.0.0.1", "Port", smtp.Port.ToString(),
                    "UserName", "mailer", "UserPassword", "secret", "EnableSSL", "false", "AddMailBody", "false");
                var folder = Site.NewFolder();
                var taskId = Scheduling.CreateTask(browser, "Weekly visits", 7, "boss@example.org", folder, false);

                StringAssert.Contains("\"success\":true", browser.Get("Task/Execute/" + taskId).Text);

                var report = Directory.GetFiles(folder).Single();
                StringAssert.StartsWith("Weekly visits ", Path.GetFileName(report));
                Assert.AreEqual("Visits of 7 days", File.ReadAllText(report));
                Assert.IsTrue(smtp.Message.Wait(TimeSpan.FromSeconds(30)), "No mail came.");
                var mail = smtp.Message.Result;
                StringAssert.Contains("RCPT TO:<boss@example.org>", mail);
                StringAssert.Contains(Convert.ToBase64String(Encoding.UTF8.GetBytes("Visits of 7 days")), mail);
            }
        }

        [Test]
        public void TaskMailsARulesReportUnderThatRulesNameWhenAnEarlierRuleFails()
        {
            var browser = Browser.SignedIn();
            using (var smtp = new SmtpSink())
            {
                browser.Post("Mail/EmailSettings", "Email", "reports@example.org", "Host", "127.0.0.1", "Port", smtp.Port.ToString(),
                    "UserName", "mailer", "UserPassword", "secret", "EnableSSL", "false", "AddMailBody", "false");
                // The first rule's report lacks the database and fails; the second one's is mailed.
                Scheduling.CreateTask(browser, "Failing counts", 1, "", "", false, "Counts");
                Scheduling.CreateTask(browser, "Mailed visits", 3, "", "", false);
                var rules = browser.Get("Rule/Rules");
                var scheduleId = browser.Get("Schedule/Index").Last("/Schedule/Edit/(\\d+)");
                StringAssert.Contains("\"success\":true", browser.Post("Task/Create", "ScheduleItemId", scheduleId, "Rule", rules.Last("Failing counts</td>.*?/Rule/Edit/(\\d+)"),
                    "Rule", rules.Last("Mailed visits</td>.*?/Rule/Edit/(\\d+)"), "emails", "boss@example.org", "folders", "").Text);

                browser.Get("Task/Execute/" + browser.Get("Task/Tasks").Last("/Task/Execute/(\\d+)"));

                Assert.IsTrue(smtp.Message.Wait(TimeSpan.FromSeconds(30)), "No mail came.");
                var subject = System.Text.RegularExpressions.Regex.Replace(smtp.Message.Result, "=\\?utf-8\\?B\\?([^?]*)\\?=\\s*",
                    m => Encoding.UTF8.GetString(Convert.FromBase64String(m.Groups[1].Value)), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                StringAssert.Contains("Subject: Mailed visits ", subject);
                StringAssert.Contains(Convert.ToBase64String(Encoding.UTF8.GetBytes("Visits of 3 days")), smtp.Message.Result);
            }
        }

        [Test]
        public void ScheduledTaskWhoseReportLacksTheDatabaseIsLoggedAndScheduledAgain()
        {
            var browser = Browser.SignedIn();
            var folder = Site.NewFolder();

            var taskId = int.Parse(Scheduling.CreateTask(browser, "Scheduled counts", 1, "", folder, true, "Counts"));

            // The scheduler's own run: the rule's failure is logged, the task ends and is set for its next start.
            var done = string.Format("Task.{0:00} scheduled for the [{1:s}]", taskId, DateTime.Today);
            var deadline = DateTime.Now.AddSeconds(75);
            while (!Site.HostOutput.ToString().Contains(done) && DateTime.Now < deadline)
                Thread.Sleep(500);
            string output;
            lock (Site.HostOutput)
                output = Site.HostOutput.ToString();
            StringAssert.Contains("reportTemplate = ", output);
            StringAssert.Contains(done, output);
            StringAssert.Contains(string.Format("Next start scheduled for the [{0:s}]", DateTime.Today.AddDays(1)), output);
            CollectionAssert.IsEmpty(Directory.GetFiles(folder));
            Assert.AreEqual(HttpStatusCode.OK, browser.Get("Task/Tasks").Status);
        }

        [Test]
        public void EachFamilysPagesShowTheLicenceRefusal()
        {
            var browser = Browser.SignedIn();
            // Each plug-in's licence is read from the video-surveillance database, which is not here: a family's
            // settings page and a report request end in the site's refusal, and the site goes on.
            var pages = new[]
            {
                "AccessManager/Settings/ManageUsers", "Common/Settings/ManageUsers", "PeopleCounter/Settings/ManageReports",
                "Worktime/Settings/ManageUsers", "Auto/Settings/Settings", "Pos/Settings/Layout", "Face/Home/SearchByPhoto",
                "QueueLength/Home/Index", "CustomerBehavior/Home/Index", "IncidentManager/Home/Index",
            };
            foreach (var answer in pages.Select(browser.Get).Concat(new[] { browser.Post("QueueLength/Home/Result", "ReportType", "x") }))
            {
                Assert.AreEqual(HttpStatusCode.InternalServerError, answer.Status);
                StringAssert.Contains("[System.ComponentModel.LicenseException]: Для данного пользователя действительные аппаратные лицензии отсутствуют", answer.Text);
            }
            Assert.AreEqual(HttpStatusCode.OK, browser.Get("Security/RoleGroups").Status);
        }

        [Test]
        public void SchedulerServiceKeepsRequestingTheSite()
        {
            var folder = Site.NewFolder();
            var exe = Path.Combine(Site.RepositoryRoot, "120_DRAREREXReportingSchedulerServic", "bin", "Debug", "net48", "DRAREREX.Reporting.SchedulerService.exe");
            File.Copy(exe, Path.Combine(folder, Path.GetFileName(exe)));
            var listener = new HttpListener();
            var url = "http://127.0.0.1:" + Site.FreePort() + "/Reports/";
            listener.Prefixes.Add(url);
            listener.Start();
            File.WriteAllText(Path.Combine(folder, Path.GetFileName(exe) + ".config"),
                "<configuration><configSections><section name=\"StarterServiceConfig\" type=\"DRAREREX.Reporting.SchedulerService.StarterServiceConfigSection, DRAREREX.Reporting.SchedulerService\" /></configSections>" +
                "<StarterServiceConfig RepeatInterval=\"500\" url=\"" + url + "\" /></configuration>");

            var service = Site.StartProcess("mono-service", string.Format("--no-daemon -l:\"{0}\" -d:\"{1}\" \"{2}\"", Path.Combine(folder, "lock"), folder, Path.Combine(folder, Path.GetFileName(exe))));
            try
            {
                for (int i = 0; i < 2; i++)
                {
                    var request = listener.GetContextAsync();
                    Assert.IsTrue(request.Wait(TimeSpan.FromSeconds(30)), "The service asked nothing.");
                    Assert.AreEqual("/Reports/", request.Result.Request.Url.AbsolutePath);
                    request.Result.Response.Close();
                }
            }
            finally
            {
                service.Kill();
                listener.Stop();
            }
        }
    }

    /// <summary>
    /// Steps of the scheduling pages shared by the tests.
    /// </summary>
    public static class Scheduling
    {
        /// <summary>
        /// Makes a schedule starting today at 00:00, a rule of the tests' Visits report and a task of both; returns
        /// the task's id.
        /// </summary>
        public static string CreateTask(Browser browser, string ruleName, int days, string emails, string folders, bool active, string report = "Visits")
        {
            var today = browser.Get("Schedule/Create").Last("name=\"startdate\" type=\"text\" value=\"([^\"]+)\"");
            StringAssert.Contains("\"success\":true", browser.Post("Schedule/Create", "startdate", today, "starttime", "00:00",
                "RepeatPeriod", "period", "period", "RepeatEveryNthDay", "RepeatEveryNthDay-DaysInterval", "1").Text);
            var scheduleId = browser.Get("Schedule/Index").Last("/Schedule/Edit/(\\d+)");

            StringAssert.Contains("\"result\":true", browser.Post("Rule/Create", "ruleName", ruleName, "ruleDescription", "", "ReportTemplateId", report,
                "ReportType", "Reporting.Web.Tests." + report + "Report, Reporting.Web.Tests.Plugin", "Days", days.ToString()).Text);
            var ruleId = browser.Get("Rule/Rules").Last(ruleName + "</td>.*?/Rule/Edit/(\\d+)");

            var form = new[] { "ScheduleItemId", scheduleId, "Rule", ruleId, "emails", emails, "folders", folders };
            if (active)
                form = form.Concat(new[] { "Active", "on" }).ToArray();
            StringAssert.Contains("\"success\":true", browser.Post("Task/Create", form).Text);
            return browser.Get("Task/Tasks").Last("/Task/Execute/(\\d+)");
        }
    }

    /// <summary>
    /// A mail server of the tests on 127.0.0.1: takes one message and keeps its whole conversation.
    /// </summary>
    public class SmtpSink : IDisposable
    {
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        public readonly Task<string> Message;

        public SmtpSink()
        {
            _listener.Start();
            Message = Task.Run(() => receive());
        }

        public int Port
        {
            get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
        }

        private string receive()
        {
            var conversation = new StringBuilder();
            using (var client = _listener.AcceptTcpClient())
            using (var stream = client.GetStream())
            {
                var reader = new StreamReader(stream, Encoding.ASCII);
                var writer = new StreamWriter(stream, Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" };
                writer.WriteLine("220 localhost");
                bool data = false;
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    conversation.AppendLine(line);
                    if (data)
                    {
                        if (line == ".")
                        {
                            data = false;
                            writer.WriteLine("250 OK");
                        }
                        continue;
                    }
                    if (line.StartsWith("DATA"))
                    {
                        data = true;
                        writer.WriteLine("354 Go on");
                    }
                    else if (line.StartsWith("QUIT"))
                    {
                        writer.WriteLine("221 Bye");
                        break;
                    }
                    else
                    {
                        writer.WriteLine("250 OK");
                    }
                }
            }
            return conversation.ToString();
        }

        public void Dispose()
        {
            _listener.Stop();
        }
    }
}
