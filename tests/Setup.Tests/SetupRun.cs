using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using NUnit.Framework;

namespace Setup.Tests
{
    /// <summary>
    /// Runs setup.exe as it starts (Main with the given switches) in a process of its own, from a copy of its build
    /// output with an empty product.msi beside it. Mono takes the program's folder from the process's first
    /// argument, so the process is this test assembly, copied there too (with setup.exe's .config), which starts
    /// Main and presses the buttons of its windows as SetupDriver. %TEMP%, %COMMONPROGRAMFILES% and the registry are new folders; msiexec.exe is
    /// the stand-in of stubs/WindowsInstaller, which records each call in %TEMP%/msiexec.log.
    /// </summary>
    public sealed class SetupRun : IDisposable
    {
        private static readonly string BuildDir = TestContext.CurrentContext.TestDirectory.Replace(Path.Combine("tests", "Setup.Tests"), "176_Setup");
        private readonly string _root = Path.Combine(Path.GetTempPath(), "setup-test-" + Guid.NewGuid().ToString("N"));
        private readonly Process _host;

        public SetupRun()
        {
            Dir = Path.Combine(_root, "dist");
            foreach (string file in Directory.GetFiles(BuildDir, "*", SearchOption.AllDirectories))
            {
                string copy = Dir + file.Substring(BuildDir.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            File.WriteAllBytes(Path.Combine(Dir, "product.msi"), new byte[0]);
            string host = Path.Combine(Dir, Path.GetFileName(typeof(SetupRun).Assembly.Location));
            File.Copy(typeof(SetupRun).Assembly.Location, host);
            File.Copy(Path.Combine(Dir, "Setup.exe.config"), host + ".config");
            var start = new ProcessStartInfo("mono", "\"" + host + "\"") { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
            foreach (string name in new[] { "TEMP", "COMMONPROGRAMFILES", "MONO_REGISTRY_PATH" })
                start.EnvironmentVariables[name] = Directory.CreateDirectory(Path.Combine(_root, name)).FullName;
            start.EnvironmentVariables["PATH"] = Path.GetFullPath(Path.Combine(BuildDir, "../../../../stubs/WindowsInstaller")) + Path.PathSeparator + start.EnvironmentVariables["PATH"];
            _host = Process.Start(start);
        }

        /// <summary>The distribution: setup.exe and what lies beside it.</summary>
        public string Dir { get; private set; }

        /// <summary>The msiexec calls, one line of arguments each.</summary>
        public string[] MsiexecCalls
        {
            get
            {
                string log = Path.Combine(_root, "TEMP", "msiexec.log");
                return File.Exists(log) ? File.ReadAllLines(log) : new string[0];
            }
        }

        /// <summary>Records the product as installed, as its package does: version, uninstall command, install type.</summary>
        public void SetInstalled(string version, string uninstallString, string installType)
        {
            Send("SetInstalled", version, uninstallString, installType);
        }

        public void Start(params string[] args)
        {
            Send(new[] { "Start" }.Concat(args).ToArray());
        }

        /// <summary>Presses a button of a window; see SetupDriver.Press.</summary>
        public void Press(string form, string control)
        {
            Send("Press", form, control);
        }

        public string[] Read(string form, string control)
        {
            return Send("Read", form, control ?? "");
        }

        public void Close(string form)
        {
            Send("Close", form);
        }

        public void Join()
        {
            Assert.That(Send("Join")[0], Is.Empty, "Main ends without an error");
        }

        /// <summary>Runs Main until it returns, pressing the buttons given (window, control) meanwhile.</summary>
        public void Run(string[] args, params string[] presses)
        {
            Start(args);
            for (int i = 0; i + 1 < presses.Length; i += 2)
                Press(presses[i], presses[i + 1]);
            Join();
        }

        private string[] Send(params string[] command)
        {
            _host.StandardInput.WriteLine(string.Join("\t", command.Select(Uri.EscapeDataString)));
            string line;
            while ((line = _host.StandardOutput.ReadLine()) != null && !line.StartsWith("reply\t"))
            {
            }
            Assert.That(line, Is.Not.Null, "the setup process ended");
            string[] reply = line.Split('\t').Skip(1).Select(Uri.UnescapeDataString).ToArray();
            if (reply[0] == "error")
                Assert.Fail(reply[1]);
            return reply.Skip(1).ToArray();
        }

        public void Dispose()
        {
            _host.StandardInput.Close();
            if (!_host.WaitForExit(10000))
                _host.Kill();
            _host.Dispose();
            Directory.Delete(_root, true);
        }
    }

    /// <summary>
    /// The process SetupRun starts, from the distribution folder: commands on standard input, one a line (words
    /// escaped, tab-separated), each answered by a "reply" line on standard output.
    /// </summary>
    public static class SetupHost
    {
        public static void Main()
        {
            var driver = new SetupDriver();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Split('\t').Select(Uri.UnescapeDataString).ToArray();
                string[] reply;
                try
                {
                    reply = new[] { "ok" }.Concat(driver.Do(words[0], words.Skip(1).ToArray())).ToArray();
                }
                catch (Exception e)
                {
                    reply = new[] { "error", e.ToString() };
                }
                Console.WriteLine("reply\t" + string.Join("\t", reply.Select(Uri.EscapeDataString)));
            }
        }
    }

    /// <summary>Starts setup.exe's Main on an STA thread, finds its windows and presses their buttons as a person would.</summary>
    public class SetupDriver
    {
        private Thread _main;
        private Exception _error;

        public string[] Do(string command, string[] args)
        {
            switch (command)
            {
                case "SetInstalled":
                    using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Constants.ProductUninstallRegKey))
                    {
                        key.SetValue("DisplayVersion", args[0]);
                        key.SetValue("UninstallString", args[1]);
                    }
                    using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Constants.ProductSetupPropertyRegKey))
                        key.SetValue("InstallType", args[2]);
                    return new string[0];
                case "Start":
                    _main = new Thread(() =>
                    {
                        try
                        {
                            AppDomain.CurrentDomain.ExecuteAssembly(Path.Combine(Application.StartupPath, "Setup.exe"), args);
                        }
                        catch (Exception e)
                        {
                            _error = e;
                        }
                    });
                    _main.SetApartmentState(ApartmentState.STA);
                    _main.IsBackground = true;
                    _main.Start();
                    return new string[0];
                case "Press":
                    Press(args[0], args[1]);
                    return new string[0];
                case "Read":
                    return Read(args[0], args[1] == "" ? null : args[1]);
                case "Close":
                    var window = (Form)Find(args[0], null);
                    window.BeginInvoke((MethodInvoker)window.Close);
                    return new string[0];
                default:
                    return new[] { !_main.Join(60000) ? "Main still runs" : _error == null ? "" : _error.ToString() };
            }
        }

        /// <summary>
        /// Presses a button (or radio button) of the visible window with that name or type name: the control of
        /// that name, else the button with that text (message boxes name none); "Name:Text" waits for that text.
        /// </summary>
        private static void Press(string form, string control)
        {
            Control target = Find(form, control);
            target.BeginInvoke((MethodInvoker)(() => target.GetType().GetMethod("PerformClick").Invoke(target, null)));
        }

        /// <summary>The text of a control, or with control null the rows of the form's tree grid, cells joined by "|".</summary>
        private static string[] Read(string form, string control)
        {
            Control target = Find(form, control ?? "AdvTreeGridView");
            return (string[])target.Invoke((Func<string[]>)(() => control != null ? new[] { target.Text }
                : ((DataGridView)target).Rows.Cast<DataGridViewRow>().Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))).ToArray()));
        }

        private static Control Find(string form, string control)
        {
            for (int wait = 0; wait < 300; wait++, Thread.Sleep(100))
            {
                Form window = Application.OpenForms.Cast<Form>().ToArray()
                    .LastOrDefault(f => f.Visible && (f.Name == form || f.GetType().Name == form));
                string[] nameText = (control ?? "").Split(':');
                Control found = control == null ? window : window?.Controls.Find(nameText[0], true).FirstOrDefault()
                    ?? window?.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == control);
                if (found != null && found.Visible && (nameText.Length == 1 || found.Text == nameText[1]))
                    return found;
            }
            throw new TimeoutException(form + "." + control + " did not show; open: "
                + string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + (f.Visible ? "" : " (hidden)"))));
        }
    }
}
