/*
 * Counts completed apply steps and turns the count into a percentage for a configuration dialog.
 * OnTick updates the value and an optional callback at once. The dialog reads the value only
 * through a repeatable task created in the constructor and cancelled by Dispose.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using ServiceLocator = DRAREREX.Framework.Utility.DependencyInjector.ServiceLocator;

namespace DRAREREX.System.Configuration.Controllers
{
	public class ProgressTracker: IProgressTracker, IDisposable
	{
		private const int FULL_PERCENTS = 100;

		private readonly int _totalCountOfCountOfApplies;
		private int _currentCountOfChanges;
		private RepeatableTask _repeatableTask;
		private Action<int> _onProgressChanged;
		private CancellationTokenSource _cancellationToken;
		private IConfigurationDialog _dialog;
		private int _progressValue;

		public void Dispose()
		{
			// A second call returns here, since the first call clears the token source.
			if (_cancellationToken == null)
				return;
			_cancellationToken.Cancel();
			_cancellationToken = null;
			_repeatableTask = null;
			_dialog = null;
			_onProgressChanged = null;
		}

		public IGroupManagerAdapter GroupManagerAdapter { get; set; }

		public ProgressTracker(int totalCountOfApplies, IConfigurationDialog dialog, Action<int> onProgressChanged = null)
		{
			_totalCountOfCountOfApplies = totalCountOfApplies;
			_currentCountOfChanges = 0;
			_dialog = dialog;
			_onProgressChanged = onProgressChanged; 
			_cancellationToken = new CancellationTokenSource();
			_repeatableTask = CallHelper.Delay(1000, updateProgressBar, _cancellationToken.Token, ServiceLocator.GetInstance<TaskScheduler>());
		}

		public void OnTick()
		{
			Interlocked.Increment(ref _currentCountOfChanges);
			// Integer percent clamped to 0–100, with a zero total meaning done. Example: 3 applies
			// after 2 ticks give 200 / 3 = 66; a fifth tick gives 166, clamped to 100.
			_progressValue = MathHelper.FitToInterval(_totalCountOfCountOfApplies == 0 ? FULL_PERCENTS : (_currentCountOfChanges * FULL_PERCENTS / _totalCountOfCountOfApplies),
						0, FULL_PERCENTS);
			_onProgressChanged?.DynamicInvoke(_progressValue);
			// After Dispose both calls are skipped because their fields are null.
			_repeatableTask?.Repeat();
		}

		private void updateProgressBar()
		{
			_dialog.UpdateProgressBar(_progressValue);
		}
	}
}
