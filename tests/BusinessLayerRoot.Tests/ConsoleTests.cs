using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using NUnit.Framework;

namespace BusinessLayerRoot.Tests
{
    /// <summary>The business-layer test console (173) against the stand-ins.</summary>
    [TestFixture]
    public class ConsoleTests
    {
        [Test]
        public void ConsoleListsTheDomainAndWalksAnAlertToComplete()
        {
            // The console reads single keys, so it runs on a terminal: script gives it one, fed from our input.
            string exe = Path.Combine(TestContext.CurrentContext.TestDirectory, "garvito.ngp.BusinessLayer.Test.exe");
            Process console = Platform.Run("script", "-qfec \"mono '" + exe + "'\" /dev/null");
            StringBuilder output = new StringBuilder();
            Thread reader = new Thread(() =>
            {
                int c;
                while ((c = console.StandardOutput.Read()) >= 0)
                    lock (output) output.Append((char)c);
            });
            reader.Start();
            Func<string> text = () => { lock (output) return output.ToString(); };
            Func<Func<string, bool>, bool> waitFor = done =>
            {
                for (int i = 0; i < 300 && !done(text()); i++)
                    Thread.Sleep(100);
                return done(text());
            };
            try
            {
                Assert.IsTrue(waitFor(t => t.Contains("PRESS 'E'")), text());
                console.StandardInput.Write("s");
                console.StandardInput.Flush();
                // An alert that the console's handlers walked through all three states.
                Func<string, string> completed = t =>
                {
                    var states = Regex.Matches(t, @"alert ID: (\S+)[^\n]*\n[^\n]*raised at[^\n]*\n[^\n]*\n[^\n]*state is: (\w+)").Cast<Match>();
                    return states.Select(m => m.Groups[1].Value).FirstOrDefault(id => new[] { "New", "UnderReview", "Complete" }
                        .All(state => states.Any(m => m.Groups[1].Value == id && m.Groups[2].Value == state)));
                };
                Assert.IsTrue(waitFor(t => completed(t) != null), text());
                console.StandardInput.Write("q");
                console.StandardInput.Flush();
                Assert.IsTrue(console.WaitForExit(20000));
            }
            finally
            {
                Platform.Kill(console);
            }
            string all = text();
            StringAssert.Contains("Domain name is: DOMAIN, there are 1 hosts", all);
            StringAssert.Contains("name: CAM1 (\"CAM1\")", all);
            StringAssert.Contains("name: CAM2 (\"CAM2\")", all);
            StringAssert.IsMatch(@"Detector event: CAM\d\s+\+ event id: [0-9a-f-]+\s+\+ state: Happened[^\n]*\n[^\n]*\n\s+\+\s+rect #0: \(0\.250;0\.250\)-\(0\.500;0\.750\)", all);
            StringAssert.Contains("classified as", all);
        }
    }
}
