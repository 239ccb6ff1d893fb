using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.PackageInstall {
	public class Form1 : Form {
		private string[] _args;

		public Form1(string[] args) {
			_args = args;

			// this is an utility exe, we don't want to see it
			Visible = false;
		}

		protected override void OnLoad(EventArgs e) {
			ProgressWindow f = new ProgressWindow();
			f.DoAsyncWork(func, StringResources.PackageInstaller_UpdatingInProgress);
			Close();
		}

		private bool func() {
			if (_args.Length != 1 || !File.Exists(_args[0])) {
				// wait for 5 secs
				Thread.Sleep(5000);
				return true;
			}
			// run package-installer and wait while all entries are installing
			var psi = new ProcessStartInfo(
				Path.Combine(PathUtility.AppBaseDirectory, "package-install.exe"),
				"-package \"" + _args[0] + "\"") {
				UseShellExecute = false,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				CreateNoWindow = true,
				WindowStyle = ProcessWindowStyle.Hidden,
#if !__MonoCS__
				WorkingDirectory = Log.GetCurrentLogDirectory()
#endif
			};

			try {
				using (Process process = Process.Start(psi)) {
					if (process == null) {
						Log.Error("[PackageInstall]: process null.");
					} else {
						process.OutputDataReceived += (o, e) => {
							if (!String.IsNullOrEmpty(e.Data))
								Log.Info("[package-install] {0}", e.Data);
						};
						process.BeginOutputReadLine();
						string error = process.StandardError.ReadToEnd();
						process.WaitForExit();
						if (!String.IsNullOrEmpty(error)) {
							error = ", error:" + error;
						}
						Log.Info("[PackageInstall]: Package install completed.\n\tUtility exited with code '{0}'{1}",
							process.ExitCode, error);
					}
				}
			} catch (Exception ex) {
				Log.Error(ex, "Error running package-install.exe");
			}
			File.Delete(_args[0]);
			return true;
		}
	}
}
