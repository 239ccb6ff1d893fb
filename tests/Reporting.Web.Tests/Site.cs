using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using NUnit.Framework;

namespace Reporting.Web.Tests
{
    /// <summary>
    /// The reporting site (169) copied to a temporary folder, with the tests' plug-in in its bin/, and served by
    /// its host (bin/WebHost.exe) on a free port of 127.0.0.1 for all tests.
    /// </summary>
    [SetUpFixture]
    public class Site
    {
        public static string Root;
        public static string RepositoryRoot;
        public static Uri Address;
        public static readonly System.Text.StringBuilder HostOutput = new System.Text.StringBuilder();
        private static Process _host;

        [OneTimeSetUp]
        public void Start()
        {
            RepositoryRoot = TestContext.CurrentContext.TestDirectory;
            while (!Directory.Exists(Path.Combine(RepositoryRoot, "169_DRAREREXReportingWebUIReportView")))
                RepositoryRoot = Path.GetDirectoryName(RepositoryRoot);
            var source = Path.Combine(RepositoryRoot, "169_DRAREREXReportingWebUIReportView");

            Root = Path.Combine(Path.GetTempPath(), "reporting-site-" + Guid.NewGuid().ToString("N"));
            copy(Path.Combine(source, "bin"), Path.Combine(Root, "bin"));
            copy(Path.Combine(source, "Views"), Path.Combine(Root, "Views"));
            copy(Path.Combine(source, "Areas"), Path.Combine(Root, "Areas"));
            copy(Path.Combine(source, "App_Data", "Mail"), Path.Combine(Root, "App_Data", "Mail"));
            copy(Path.Combine(source, "App_Data", "General"), Path.Combine(Root, "App_Data", "General"));
            foreach (var file in new[] { "web.config", "Global.asax", "Default.aspx" })
                File.Copy(Path.Combine(source, file), Path.Combine(Root, file));
            File.Copy(Path.Combine(RepositoryRoot, "tests", "Reporting.Web.Tests", "VisitsPlugin", "bin", "Debug", "net48", "Reporting.Web.Tests.Plugin.dll"),
                Path.Combine(Root, "bin", "Reporting.Web.Tests.Plugin.dll"));

            int port = FreePort();
            Address = new Uri("http://127.0.0.1:" + port + "/");
            _host = StartProcess("mono", string.Format("--debug \"{0}\" --root \"{1}\" --port {2}", Path.Combine(Root, "bin", "WebHost.exe"), Root, port));
            _host.OutputDataReceived += (s, e) => { lock (HostOutput) HostOutput.AppendLine(e.Data); };
            var deadline = DateTime.Now.AddMinutes(3);
            while (true)
            {
                try
                {
                    if (new Browser().Get("Account/LogOn").Status == HttpStatusCode.OK)
                        break;
                }
                catch (AggregateException)
                {
                    // Not listening yet.
                }
                if (DateTime.Now > deadline || _host.HasExited)
                    Assert.Fail("The site did not start.");
                Thread.Sleep(500);
            }
        }

        [OneTimeTearDown]
        public void Stop()
        {
            if (_host != null)
            {
                if (!_host.HasExited)
                    _host.Kill();
                _host.WaitForExit(10000);
            }
            if (Root != null && Directory.Exists(Root))
                Directory.Delete(Root, true);
        }

        public static Process StartProcess(string file, string arguments)
        {
            var process = new Process
            {
                StartInfo = new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true }
            };
            process.OutputDataReceived += (s, e) => { };
            process.ErrorDataReceived += (s, e) => { };
            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            return process;
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "reports-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        private static void copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (var file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (var directory in Directory.GetDirectories(from))
                copy(directory, Path.Combine(to, Path.GetFileName(directory)));
        }
    }

    /// <summary>
    /// One user's browser: keeps the cookies (as browsers do, also those with an empty domain attribute, which the
    /// site's sign-in cookie has on Mono), follows no redirect.
    /// </summary>
    public class Browser
    {
        private readonly HttpClient _client;
        private readonly Dictionary<string, string> _cookies = new Dictionary<string, string>();

        public Browser()
        {
            _client = new HttpClient(new HttpClientHandler { UseCookies = false, AllowAutoRedirect = false })
            {
                BaseAddress = Site.Address,
                Timeout = TimeSpan.FromMinutes(2)
            };
        }

        public static Browser SignedIn()
        {
            var browser = new Browser();
            Assert.AreEqual(HttpStatusCode.Found, browser.Post("Account/LogOn", "name", "rs", "password", "rs", "rememberMe", "false").Status);
            return browser;
        }

        public Answer Get(string path)
        {
            return send(new HttpRequestMessage(HttpMethod.Get, path));
        }

        /// <summary>
        /// Posts a form given as name, value, name, value, ...; a name may come more than once.
        /// </summary>
        public Answer Post(string path, params string[] form)
        {
            var fields = new List<KeyValuePair<string, string>>();
            for (int i = 0; i + 1 < form.Length; i += 2)
                fields.Add(new KeyValuePair<string, string>(form[i], form[i + 1]));
            return send(new HttpRequestMessage(HttpMethod.Post, path) { Content = new FormUrlEncodedContent(fields) });
        }

        private Answer send(HttpRequestMessage request)
        {
            if (_cookies.Count > 0)
                request.Headers.Add("Cookie", string.Join("; ", _cookies.Select(c => c.Key + "=" + c.Value)));
            var response = _client.SendAsync(request).Result;
            IEnumerable<string> cookies;
            if (response.Headers.TryGetValues("Set-Cookie", out cookies))
            {
                foreach (var cookie in cookies)
                {
                    var pair = cookie.Split(';')[0].Split(new[] { '=' }, 2);
                    _cookies[pair[0].Trim()] = pair[1];
                }
            }
            return new Answer(response);
        }
    }

    public class Answer
    {
        public readonly HttpStatusCode Status;
        public readonly string Text;
        public readonly Uri Location;

        public Answer(HttpResponseMessage response)
        {
            Status = response.StatusCode;
            Text = response.Content.ReadAsStringAsync().Result;
            Location = response.Headers.Location;
        }

        /// <summary>
        /// The first group of the last match of the pattern in the page.
        /// </summary>
        public string Last(string pattern)
        {
            var matches = Regex.Matches(Text, pattern, RegexOptions.Singleline);
            Assert.That(matches.Count, Is.GreaterThan(0), pattern + " not found in " + Text);
            return matches[matches.Count - 1].Groups[1].Value;
        }

        /// <summary>
        /// The first group of the first match of the pattern in the page.
        /// </summary>
        public string First(string pattern)
        {
            var match = Regex.Match(Text, pattern, RegexOptions.Singleline);
            Assert.IsTrue(match.Success, pattern + " not found in " + Text);
            return match.Groups[1].Value;
        }
    }
}
