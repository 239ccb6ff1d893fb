using System;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.Application.PackageInstall {
	static class Program {
		/// <summary>
		/// Started by the client (046 ConnectionController) as PackageInstall.exe "&lt;downloaded package&gt;".
		/// </summary>
		[STAThread]
		static void Main(string[] args) {
			Log.ConfigureWithLogger(typeof(Log4NetLoggerFactoryAdapter));
			System.Windows.Forms.Application.Run(new Form1(args));
			Log.Shutdown();
		}
	}
}
