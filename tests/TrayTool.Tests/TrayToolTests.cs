using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DRAREREX.Application.TrayTool;
using NUnit.Framework;

namespace TrayTool.Tests
{
    public class TrayToolTests
    {
        private static readonly string[] PROGRAMS = { "IntellectX.exe", "Configurator.exe", "LicenseTool.exe", "BackupTool.exe", "Support.exe" };

        [Test, Apartment(ApartmentState.STA)]
        public void TrayMenuStartsEachProgramAndSendsTheServerCommandsToNetExe()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "TrayTool." + Guid.NewGuid().ToString("N"))).FullName;
            string record = Path.Combine(dir, "runs.txt");
            // Recording stand-ins: the programs beside the tool, net.exe on PATH.
            var scripts = PROGRAMS.Select(name => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name)).Append(Path.Combine(dir, "net.exe")).ToList();
            foreach (var script in scripts)
            {
                // The real programs built beside the tool are hard links to their projects' outputs: unlink, never overwrite.
                File.Delete(script);
                File.WriteAllText(script, "#!/bin/sh\necho \"$(basename \"$0\") $*\" >> '" + record + "'\n");
                Process.Start("chmod", "+x \"" + script + "\"").WaitForExit();
            }
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
            try
            {
                using (var form = new TrayForm())
                {
                    var menu = (ContextMenuStrip)typeof(TrayForm).GetField("_trayMenu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                    foreach (var item in menu.Items.OfType<ToolStripMenuItem>().Where(item => item.Enabled))
                        item.PerformClick();
                    for (int i = 0; i < 100 && (!File.Exists(record) || File.ReadAllLines(record).Length < 7); i++)
                        Thread.Sleep(100);
                    Assert.That(File.ReadAllLines(record).Select(line => line.Trim()), Is.EquivalentTo(PROGRAMS.Concat(new[]
                    {
                        "net.exe start DRAREREX_Host_Service", "net.exe stop DRAREREX_Host_Service /y"
                    })));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
                scripts.ForEach(File.Delete);
                Directory.Delete(dir, true);
            }
        }

        [Test, Apartment(ApartmentState.STA)]
        public void StatusTimerReadsTheHostServiceStateThatStartAndStopLeave()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "TrayTool." + Guid.NewGuid().ToString("N"))).FullName;
            string state = Path.Combine(dir, "DRAREREX_Host_Service");
            string path = Environment.GetEnvironmentVariable("PATH");
            // The net.exe stand-in records the states that the ServiceController stand-in reads.
            Environment.SetEnvironmentVariable("PATH", Path.GetFullPath(Path.Combine(TestContext.CurrentContext.TestDirectory, "../../../../../stubs/net")) + ":" + path);
            Environment.SetEnvironmentVariable("NET_SERVICES", dir);
            try
            {
                using (var form = new TrayForm())
                {
                    ToolStripMenuItem Item(string name) => (ToolStripMenuItem)typeof(TrayForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                    void Tick(string expected)
                    {
                        for (int i = 0; i < 100 && (!File.Exists(state) || File.ReadAllText(state).Trim() != expected); i++)
                            Thread.Sleep(100);
                        typeof(TrayForm).GetMethod("timer_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                    }

                    Item("toolStripMenuSrvStart").PerformClick();
                    Tick("Running");
                    Assert.That(new[] { Item("toolStripMenuSrvStart").Enabled, Item("toolStripMenuSrvStop").Enabled }, Is.EqualTo(new[] { false, true }));

                    Item("toolStripMenuSrvStop").PerformClick();
                    Tick("Stopped");
                    Assert.That(new[] { Item("toolStripMenuSrvStart").Enabled, Item("toolStripMenuSrvStop").Enabled }, Is.EqualTo(new[] { true, false }));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
                Environment.SetEnvironmentVariable("NET_SERVICES", null);
                Directory.Delete(dir, true);
            }
        }
    }
}
