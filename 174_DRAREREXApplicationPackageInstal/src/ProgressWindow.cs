using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.Application.PackageInstall {
	/// <summary>
	/// Modal window with a title and a running bar while a work runs on a worker thread.
	/// </summary>
	public class ProgressWindow : Form {
		private readonly Label _label = new Label { Dock = DockStyle.Top, Height = 28, TextAlign = ContentAlignment.MiddleCenter };
		private readonly ProgressBar _progressBar = new ProgressBar { Dock = DockStyle.Bottom, Style = ProgressBarStyle.Marquee };
		private readonly BackgroundWorker _worker = new BackgroundWorker();
		private Func<bool> _currentAction;
		private bool _result;

		public ProgressWindow() {
			ClientSize = new Size(495, 60);
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.CenterScreen;
			ShowInTaskbar = false;
			Controls.Add(_label);
			Controls.Add(_progressBar);
			_worker.DoWork += (o, e) => _result = _currentAction();
			_worker.RunWorkerCompleted += worker_RunWorkerCompleted;
		}

		/// <summary>
		/// Runs the action on a worker thread and shows the window modally until it ends.
		/// </summary>
		public bool DoAsyncWork(Func<bool> action, string title) {
			_label.Text = title;
			_currentAction = action;
			_worker.RunWorkerAsync();
			ShowDialog();
			return _result;
		}

		private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
			if (e.Error != null) {
				Log.Error(e.Error, "[DoAsyncWork] An error occurred while executing async action.");
			}
			Close();
		}
	}
}
