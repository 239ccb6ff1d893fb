/*
 * Lets the user pick one file, previews it when it is a jpg (or shows a preview-unavailable
 * message for the other listed types), then runs an external command-line tool with a watermark
 * option on it and shows pass or fail. The click handler resets the labels, updates the preview
 * and awaits verifySignAsync, which runs the tool off the UI thread and turns its exit code into a
 * boolean. A generation counter, shared by overlapping handler calls, lets only the newest
 * selection write its result. quoteArgument builds the quoted path handed to the tool.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM.Properties;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Portability;
using System.IO;
using System.Linq;

namespace DRAREREX.Application.WatermarkCheck
{
    public partial class WatermarkCheckerForm : Form
    {
        /// <summary>
        /// Thirty-second wait limit passed to the launcher; a timeout counts as a failed check.
        /// </summary>
        private const int TIMEOUT_MS = 30000;
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(typeof (WatermarkCheckerForm));
        private static readonly string[] _availableForPreviewExtensions = {"jpg"};
        private static readonly string[] _notAvailableForPreviewExtensions = {"pdf", "mkv", "mp4", "avi", "exe"};
        /// <summary>
        /// Bumped on every selection so that a check finishing after a newer one has started can
        /// tell it is stale.
        /// </summary>
        private int _checkGeneration;
        /// <summary>
        /// One filter entry combining both extension lists under a single supported-files name.
        /// </summary>
        private static readonly string _supportedFilesFilter =
            FileFilterHelper.GetFilesFilter(new Dictionary<string, string[]>
                                            {
                                                {
                                                    StringResources.FilterName_SupportedFiles,
                                                    _availableForPreviewExtensions
                                                        .Concat(_notAvailableForPreviewExtensions).ToArray()
                                                }
                                            });

        public WatermarkCheckerForm()
        {
            InitializeComponent();
            _selectFileButton.Text = StringResources.WatermarkChecker_SelectFileButton_Text;
            label1.Text = StringResources.WatermarkChecker_SelectFile_Description;
            // Replaces the placeholder window title with an OS-specific string.
            Text = LocalizationManager.GetOsSpecificString("WatermarkChecker_Name");
        }

        private async void selectFileButton_Click(object sender, EventArgs e)
        {
            var openFileDialog = new OpenFileDialog();
            openFileDialog.CheckFileExists = true;
            openFileDialog.CheckPathExists = true;
            openFileDialog.Filter = _supportedFilesFilter;
            openFileDialog.Multiselect = false;
            openFileDialog.ShowReadOnly = true;
            // Cancelling leaves the previous file, preview and result untouched.
            if (openFileDialog.ShowDialog() != DialogResult.OK)
                return;
            try
            {
                var fileInfo = new FileInfo(openFileDialog.FileName);
                _errorLabel.Text = string.Empty;
                _resultLabel.Text = string.Empty;
                _resultLabel.ForeColor = Color.Black;
                // Extension includes the dot and is compared case-insensitively, so ".JPG"
                // matches. An extension in neither list leaves the preview as it was.
                if (_availableForPreviewExtensions.Any(ext => fileInfo.Extension.EndsWith(ext, StringComparison.OrdinalIgnoreCase)))
                {
                    _pictureView.ImageLocation = openFileDialog.FileName;
                    _pictureView.Visible = true;
                    // The preview and the error label fill the same area, so the preview must be
                    // raised above the label.
                    _pictureView.BringToFront();
                }
                else if (_notAvailableForPreviewExtensions.Any(ext => fileInfo.Extension.EndsWith(ext, StringComparison.OrdinalIgnoreCase)))
                {
                    _pictureView.ImageLocation = string.Empty;
                    _pictureView.Visible = false;
                    _errorLabel.Text = StringResources.WatermarkChecker_PreviewError;
                }
                _filepathTextBox.Text = openFileDialog.FileName;
                // Captured before the await so the handler can compare it with the counter
                // afterwards.
                var generation = ++_checkGeneration;
                var success = await verifySignAsync(openFileDialog.FileName);
                // E.g. picking A (generation 1) and then B (2) before A's tool exits: when A
                // finishes, 1 != 2, so A's result is dropped.
                if (generation != _checkGeneration)
                    return;
                _resultLabel.Text = success ?  StringResources.WatermarkChecker_CheckResult_OK :  StringResources.WatermarkChecker_CheckResult_Wrong;
                if (!success)
                {
                    _resultLabel.ForeColor = Color.Red;
                }
            }
            catch (Exception ex)
            {
                // Only logged; the labels keep whatever state they had reached.
                Log.Error(ex, "Can't open file");
            }
        }

        private async Task<bool> verifySignAsync(string fileName)
        {
            try
            {
                Log.Info("Verifying file: " + fileName);
                
                // Get the CmdTool path - check the application directory first, then PATH
                var assemblyLocation = AppContext.BaseDirectory;
                var cmdToolPath = Path.Combine(assemblyLocation, GlobalConsts.CmdToolFileName);
                
                if (!File.Exists(cmdToolPath))
                {
                    Log.Error("CmdTool.exe not found at " + cmdToolPath + ", using name from PATH");
                    cmdToolPath = GlobalConsts.CmdToolFileName;
                }
                
                Log.Info("Using CmdTool: " + cmdToolPath);
                
                // Task.Run keeps the blocking wait off the UI thread, so the form stays
                // responsive.
                var result = await Task.Run(() => 
                    UnixExeLauncher.StartAndWait(cmdToolPath, "--watermark " + quoteArgument(fileName), TIMEOUT_MS));
                
                if (result.TimedOut)
                {
                    Log.Error("Verification timed out for file: " + fileName);
                    return false;
                }
                
                // Stderr is only logged and does not affect the outcome.
                if (!string.IsNullOrEmpty(result.StandardError))
                {
                    Log.Error("Process stderr: " + result.StandardError);
                }
                
                // Exit code 0 is the only success signal.
                if (result.ExitCode == 0)
                {
                    Log.Info("File verified successfully: " + fileName);
                    return true;
                }
                
                Log.Error(string.Format("File verification failed: {0}, exit code: {1}, output: {2}", 
                    fileName, result.ExitCode, result.StandardOutput));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Cannot verify file using watermark utility");
            }
            // Nonzero exit codes and any exception end here as failure.
            return false;
        }

        /// <summary>
        /// Wraps the value in double quotes using the Windows argument convention: backslash runs
        /// are counted and doubled only before a quote or the closing quote, and a quote gets one
        /// extra backslash. E.g. a"b becomes "a\"b" and C:\dir\ becomes "C:\dir\\". Null yields "".
        /// </summary>
        private static string quoteArgument(string value)
        {
            var builder = new StringBuilder("\"");
            var backslashes = 0;
            foreach (var ch in value ?? string.Empty)
            {
                if (ch == '\\')
                {
                    backslashes++;
                    continue;
                }
                if (ch == '"')
                {
                    builder.Append('\\', backslashes * 2 + 1);
                }
                else
                {
                    builder.Append('\\', backslashes);
                }
                backslashes = 0;
                builder.Append(ch);
            }
            // Trailing backslashes are doubled so the closing quote is not escaped.
            builder.Append('\\', backslashes * 2);
            builder.Append('"');
            return builder.ToString();
        }
    }
}
