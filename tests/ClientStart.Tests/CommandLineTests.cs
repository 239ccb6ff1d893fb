using DRAREREX.Application.Common.CommandLine;
using DRAREREX.Application.LanriNix.CommandLine;
using NUnit.Framework;

namespace ClientStart.Tests
{
    // The client's command line, read by 046's Helpers into 098's UiCmdOptions.
    public class CommandLineTests
    {
        [Test]
        public void AutoConnectOptionsReachTheRun()
        {
            UiCmdOptions seen = null;
            int exit = Helpers.ParseArgsAndRun<UiCmdOptions>(
                new[] { "--login", "admin", "--password", "p w", "--server", "127.0.0.1", "--monitor", "2", "--safe",
                        "--full_screen", "false", "--rest_api_port", "9000", "--log_level", "Debug" },
                opts => { seen = opts; return 7; });

            Assert.That(exit, Is.EqualTo(7));
            Assert.That(seen.Login, Is.EqualTo("admin"));
            Assert.That(seen.Password, Is.EqualTo("p w"));
            Assert.That(seen.Server, Is.EqualTo("127.0.0.1"));
            Assert.That(seen.StartMonitorIndex, Is.EqualTo(2));
            Assert.That(seen.SafeMode, Is.True);
            Assert.That(seen.FullScreen, Is.False);
            Assert.That(seen.RestApiPort, Is.EqualTo(9000));
            Assert.That(seen.LogLevel, Is.EqualTo("Debug"));
            Assert.That(seen.ExternalSetup, Is.False);
            Assert.That(Helpers.CmdLine, Does.Contain("\"p w\""));
        }

        // A value the setters refuse, an unknown option and a help request never start the run and exit with 1.
        [TestCase("--monitor=-1")]
        [TestCase("--rest_api_port=70000")]
        [TestCase("--no_such_option")]
        [TestCase("--help")]
        public void RefusedCommandLineDoesNotRun(string arg)
        {
            bool ran = false;

            int exit = Helpers.ParseArgsAndRun<UiCmdOptions>(new[] { arg }, opts => { ran = true; return 0; });

            Assert.That(ran, Is.False);
            Assert.That(exit, Is.EqualTo(1));
        }
    }
}
