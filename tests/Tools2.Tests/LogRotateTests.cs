using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DRAREREX.Application.LogRotate;
using DRAREREX.Application.LogRotateService;
using NUnit.Framework;

namespace Tools2.Tests
{
    /// <summary>
    /// LogRotate (014 with the library 030) on a client installation made in a temporary folder: its bin folder
    /// holds Configurator.exe.config, the settings source of the client's log level and rolling settings.
    /// </summary>
    public class LogRotateTests
    {
        private static string MakeInstallation(string root)
        {
            string bin = Directory.CreateDirectory(Path.Combine(root, "bin")).FullName;
            File.WriteAllText(Path.Combine(bin, "Configurator.exe.config"), "<configuration>" + LogRotateServiceTests.Log4Net + "</configuration>");
            return bin;
        }

        private static XElement Log4NetOf(string bin)
        {
            return XDocument.Load(Path.Combine(bin, "Configurator.exe.config")).Root.Element("log4net");
        }

        private static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        [Test]
        public void OkSavesTheEditedClientSettingsAndLogLevel()
        {
            string saved = Environment.CurrentDirectory;
            using (var run = new ToolRun())
            {
                // Without an InstallDir in the registry the client's programs are looked for in "bin" of the
                // current folder.
                Environment.CurrentDirectory = run.Dir;
                try
                {
                    string bin = MakeInstallation(run.Dir);
                    using (var form = new MainForm(bin, new MapCreator(run.Dir, bin)))
                    {
                        form.Show();
                        // No service of a client installation moves logs, so the server tab is gone.
                        Assert.That(Find<TabControl>(form, "_tabControl").TabPages.Cast<TabPage>().Select(page => page.Name),
                            Is.EqualTo(new[] { "_clientTabPage", "_logLevelTabPage" }));
                        Assert.That(Find<NumericUpDown>(form, "_clientOptionsMaxSizeNumeric").Value, Is.EqualTo(5));

                        Find<NumericUpDown>(form, "_clientOptionsMaxFileSizeNumeric").Value = 30;
                        object levels = Find<PropertyGrid>(form, "_servicesGrid").SelectedObject;
                        ((ICustomTypeDescriptor)levels).GetProperties()["gui"].SetValue(levels, ELogLevel.Debug);
                        Find<Button>(form, "_okButton").PerformClick();
                        for (DateTime end = DateTime.Now.AddSeconds(30); !form.IsDisposed && DateTime.Now < end;)
                            Application.DoEvents();
                        Assert.That(form.IsDisposed, Is.True, "OK did not close the window");
                    }
                    XElement log4Net = Log4NetOf(bin);
                    Assert.That((string)log4Net.Element("root").Element("level").Attribute("value"), Is.EqualTo("DEBUG"));
                    Assert.That((string)log4Net.Element("appender").Element("maximumFileSize").Attribute("value"), Is.EqualTo("30MB"));
                    Assert.That(File.Exists(Path.Combine(bin, "config.xml")), Is.True);
                }
                finally
                {
                    Environment.CurrentDirectory = saved;
                }
            }
        }

        /// <summary>Runs LogRotate with its own registry, whose InstallDir is the installation.</summary>
        private static Tuple<int, string> LogRotate(ToolRun run, params string[] args)
        {
            string key = Directory.CreateDirectory(Path.Combine(run.Dir, "registry", "LocalMachine", "software", "norvivio", "lanrinix", "installpropertyinfo")).FullName;
            File.WriteAllText(Path.Combine(key, "values.xml"), "<values>\n<value name=\"InstallDir\"\ntype=\"string\">" + run.Dir + "</value>\n</values>");
            return run.Run("LogRotate.exe", "MONO_REGISTRY_PATH=" + Path.Combine(run.Dir, "registry"), args);
        }

        [Test]
        public void RestoreOfABackupUndoesALaterLevelChange()
        {
            using (var run = new ToolRun())
            {
                string bin = MakeInstallation(run.Dir);
                string backup = Path.Combine(run.Dir, "backup.xml");

                Assert.That(LogRotate(run, "-b", backup), Is.EqualTo(Tuple.Create(0, "")));
                XElement saved = XDocument.Load(backup).Root;
                Assert.That(saved.Element("Items").Elements().Select(item => (string)item.Element("ProgrammaticName") + "=" + (string)item.Element("Level")),
                    Is.EqualTo(new[] { "gui=Info" }));
                Assert.That((int)saved.Element("LogRollingSettings").Element("MaxFileSize"), Is.EqualTo(20));

                Assert.That(LogRotate(run, "-l", "gui", "Trace").Item1, Is.EqualTo(0));
                Assert.That((string)Log4NetOf(bin).Element("root").Element("level").Attribute("value"), Is.EqualTo("ALL"));

                Assert.That(LogRotate(run, "-r", backup).Item1, Is.EqualTo(0));
                Assert.That((string)Log4NetOf(bin).Element("root").Element("level").Attribute("value"), Is.EqualTo("INFO"));
                Assert.That(File.Exists(Path.Combine(bin, "config.xml")), Is.True);
            }
        }

        [Test]
        public void WrongOptionsPrintTheErrorThenTheHelp()
        {
            using (var run = new ToolRun())
            {
                MakeInstallation(run.Dir);
                string[][] wrongs =
                {
                    new[] { "-B", "x" }, new[] { "-b" }, new[] { "-l", "ngp", "Info" }, new[] { "-l", "gui", "Verbose" }
                };
                string[] errors =
                {
                    "Error: Unknown option '-B'",
                    "Error: Invalind number of urguments provided for the option '-b': takes 2, but 1 given.",
                    "Error: Service 'ngp' not found.",
                    "Error: Unknown log level 'Verbose'"
                };
                for (int i = 0; i < wrongs.Length; i++)
                {
                    var result = LogRotate(run, wrongs[i]);
                    Assert.That(result.Item1, Is.EqualTo(0));
                    Assert.That(result.Item2, Does.Contain(errors[i] + "\nArguments: " + string.Join(" ", wrongs[i]) + "\n\nUsage: "));
                }
                string help = LogRotate(run, "-h").Item2;
                Assert.That(help, Does.Not.Contain("Error:"));
                Assert.That(help, Does.Contain("\n  -l   Change log level.\n         Syntax: -l <SERVICE_NAME> <NEW_LEVEL>\n"
                    + "         Levels: None, Error, Warning, Info, Debug, Trace\n"));
            }
        }
    }
}
