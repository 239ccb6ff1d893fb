/*
 * Edits the host service's command-line options, which are kept as one registry string, and
 * restarts the service to apply them. The constructor sets the captions, then parses the registry
 * string into key/value pairs and fills the four controls for the keys it recognises. On save, the
 * input is checked first. The string is then rebuilt from the registry's current options with the
 * control values laid over them and written back. Finally the service is stopped and started
 * through elevated net.exe calls, with progress shown in the message label.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Security;
using System.Security.Principal;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.BaseUtils.WindowsRegistry;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM.Properties;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.NTServiceOpts
{
    /// <summary>
    /// The form for editing the host service options.
    /// </summary>
    public partial class NTServiceOptsForm : Form
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NTServiceOptsForm" /> class.
        /// </summary>
        public NTServiceOptsForm()
        {
            Log.Info("[Form]: Initialize form components");
            InitializeComponent();
            // Both calls need the controls that InitializeComponent has just created.
            localize();
            loadData();
        }

        private void localize()
        {
            Log.Info("[Form]: Localize form");
            this.Text = LocalizationManager.GetOsSpecificString("NTServiceOpts");
            _btnSave.Text = StringResources.Global_Save;
            _labelNgpPortBase.Text = StringResources.Ngp_port_base;
            _labelNgpPortSpan.Text = StringResources.Ngp_port_span;
            _labelNgpIfaceWhitelist.Text = StringResources.Ngp_iface_whitelist;
            _labelNgpAltAddr.Text = StringResources.Ngp_alt_addr;

            _labelMessage.Text = string.Empty;
        }

        private void loadData()
        {
            Log.Info("[Form]: Load data from registry");
            foreach (var item in GetRegistryNTServiceOpts())
            {
                Log.Info("load data item key={0}, value={1}", item.Key, item.Value);
                switch (item.Key)
                {
                    case "ngp-port-base":
                        // int.Parse throws on a non-numeric value, and the Value setter throws
                        // ArgumentOutOfRangeException outside the control's range (0–65535 for the
                        // base, 30–65505 for the span); either exception escapes the constructor.
                        // Keys not listed here are ignored, but getResultReestrString keeps them
                        // on save.
                        _ngpPportBase.Value = int.Parse(item.Value);
                        break;
                    case "ngp-port-span":
                        _ngpPortSpan.Value = int.Parse(item.Value);
                        break;
                    case "ngp-iface-whitelist":
                        _ngpIfaceWhitelist.Text = item.Value;
                        break;
                    case "ngp-alt-addr":
                        _ngpAltAddr.Text = item.Value;
                        break;
                }
            }
        }

        private void btn_save_Click(object sender, EventArgs e)
        {
            Log.Info("[Form]: Save data started");
            if (string.Empty.In(_ngpIfaceWhitelist.Text))
            {
                MessageBox.Show(StringResources.NTServiceOpts_emtpyFields);
                return;
            }

            // Options are stored space-separated, each starting with "--", and the parser takes a
            // value only up to the next whitespace, so either token inside a value would split it:
            // a whitelist of "eth0 eth1" would be read back as just "eth0".
            var forbiddenSymbols = new[] { "--", " " };
            if (forbiddenSymbols.Any(x => _ngpIfaceWhitelist.Text.Contains(x) || _ngpAltAddr.Text.Contains(x)))
            {
                // Each symbol is wrapped in double quotes and the results are comma-joined, so the
                // message lists "--" and " " with their quotes.
                MessageBox.Show(string.Format(StringResources.NTServiceOpts_forbiddenSymbols, string.Join(", ", forbiddenSymbols.Select(x => string.Format("\"{0}\"", x)))));
                return;
            }

            try
            {
                // runCommand catches its own exceptions, so the SecurityException handler below
                // only sees failures raised outside the net.exe calls; if this write throws, the
                // service is not touched.
                RegistryHelper.SetNGPNTServiceOpts(getResultReestrString());
                _labelMessage.Text = StringResources.TrayTool_StopPending;
                Log.Info("[Form]: Stopping the server");
                // The /y switch answers yes to net stop's prompt about dependent services, so the
                // hidden window never waits for input.
                runCommand("net.exe", "stop DRAREREX_Host_Service /y");
                _labelMessage.Text = StringResources.TrayTool_Starting;
                Log.Info("[Form]: Starting the server");
                // Only the start decides the outcome: a stop fails too when the service was not
                // running.
                if (!runCommand("net.exe", "start DRAREREX_Host_Service"))
                {
                    _labelMessage.Text = StringResources.SaveInfoPanel_ErrorInSaveProcess;
                    Log.Error("[Form]: Server start failed");
                    return;
                }
                _labelMessage.Text = StringResources.SaveInfoPanel_SaveProcessCompleted;
                Log.Info("[Form]: Server started");
            }
            catch (SecurityException ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Starts from the options currently in the registry, so keys this form does not know
        /// survive the save; a key that appears twice in the registry makes ToDictionary throw
        /// ArgumentException.
        /// </summary>
        private string getResultReestrString()
        {
            var result = new List<string>();
            var items = GetRegistryNTServiceOpts()
                .ToDictionary(x => x.Key, y => y.Value);

            items["ngp-port-base"] = _ngpPportBase.Value.ToString();
            items["ngp-port-span"] = _ngpPortSpan.Value.ToString();
            items["ngp-iface-whitelist"] = _ngpIfaceWhitelist.Text;
            // An empty alternate address removes the key entirely rather than writing a bare
            // "--ngp-alt-addr".
            if (string.IsNullOrEmpty(_ngpAltAddr.Text))
                items.Remove("ngp-alt-addr");
            else
                items["ngp-alt-addr"] = _ngpAltAddr.Text;

            foreach (var item in items)
            {
                // Keys with empty values, such as a flag read without "=", are written back bare.
                // Example: registry "--ngp-port-base=5000 --verbose" with base 6000, span 1000,
                // whitelist "eth0" and no alternate address yields "--ngp-port-base=6000",
                // "--verbose", "--ngp-port-span=1000" and "--ngp-iface-whitelist=eth0", joined by
                // single spaces in the dictionary's enumeration order.
                var format = string.IsNullOrEmpty(item.Value) ? "--{0}" : "--{0}={1}";
                result.Add(string.Format(format, item.Key, item.Value));
            }

            return string.Join(" ", result);
        }

        /// <summary>
        /// Gets items from registry. Returns dictionary item with key without prefix and value.
        /// If item has empry value, the returns EmptyString
        /// </summary>
        private System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>> GetRegistryNTServiceOpts()
        {
            // As an iterator this runs lazily: the registry is read only when the caller starts
            // enumerating, and each call reads it afresh.
            var optionsString = RegistryHelper.GetNGPNTServiceOpts();
            Log.Info("registry string NGPNTServiceOpts = [{0}]", optionsString);
            // Group 1 is the key after "--" (word characters and hyphens), and group 2 is the
            // optional value after "=" up to the next whitespace, empty when there is no "=".
            // Example: "--ngp-port-span=1000 --verbose" yields (ngp-port-span, 1000) and (verbose,
            // empty); text that does not match is skipped.
            var pattern = @"--([\w-]+)(?:=(\S*))?";
            var matches = System.Text.RegularExpressions.Regex.Matches(optionsString, pattern);
            foreach (System.Text.RegularExpressions.Match match in matches)
            {
                yield return new System.Collections.Generic.KeyValuePair<string, string>(
                    match.Groups[1].Value,
                    match.Groups[2].Value);
            }
        }

        private bool runCommand(string command, string param)
        {
            // Shell execution with the "runas" verb asks Windows to run the command elevated,
            // which can raise a UAC prompt.
            var processStartInfo = new ProcessStartInfo(command, param)
            {
                UseShellExecute = true,
                WindowStyle = ProcessWindowStyle.Hidden,
                Verb = "runas"
            };

            try
            {
                // This blocks the UI thread until the command exits, and only exit code 0 counts
                // as success. Any exception, such as the user declining elevation, is shown in a
                // message box and reported as false.
                var process = Process.Start(processStartInfo);
                process.WaitForExit();
                return process.ExitCode == 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            return false;
        }
    }
}
