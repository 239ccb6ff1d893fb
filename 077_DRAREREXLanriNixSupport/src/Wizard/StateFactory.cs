/*
 * Builds the wizard's states and their pages, and is passed into each state so that the state can
 * create the next one. The sequence is system information, then collecting logs, then finish. It
 * applies the shared appearance and style to the system information and finish pages. For
 * collection, it names the archive file and assembles the ordered list of operations that the
 * executor runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.WindowsRegistry;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Utility.Wizard.Contracts;
using DRAREREX.LanriNix.Support.Const;
using DRAREREX.LanriNix.Support.Contracts;
using DRAREREX.LanriNix.Support.OperationExecutor;
using DRAREREX.LanriNix.Support.Operations;
using DRAREREX.LanriNix.Support.Operations.ReestrOperation;
using DRAREREX.LanriNix.Support.Wizard.Page;
using DRAREREX.LanriNix.Support.Wizard.State;

namespace DRAREREX.LanriNix.Support.Wizard
{
	/// <summary>
	/// StateFactory
	/// </summary>
	public class StateFactory
	{
		private readonly IWinFormControlAppearanceSetter _appearanceSetter;
		private readonly SupportWizardViewStyle _style;

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="appearanceSetter">appearanceSetter</param>
		/// <param name="style">style</param>
		public StateFactory(
			IWinFormControlAppearanceSetter appearanceSetter, SupportWizardViewStyle style)
		{
			_appearanceSetter = appearanceSetter.ArgumentNotNull(nameof(appearanceSetter));
			_style = style;
		}

		/// <summary>
		/// Создать мастер системной информации
		/// </summary>
		/// <param name="previousState">previousState</param>
		public IState CreateSystemInformationState(IState previousState)
		{
			// The page receives the product version and the two add-on versions at the moment the
			// state is created.
			var page = new SystemInformationPage(
				RegistryHelper.GetProductVersion(),
				AddonsInfo.GetIpDriverPackVersion(),
				AddonsInfo.GetDetectorPackVersion());

			_appearanceSetter.SetAppearance(page);
			page.ApplyStyle(_style);

			return new SystemInformationState(page, previousState, this);
		}

		/// <summary>
		/// Создать мастер завершения сбора информации
		/// </summary>
		/// <param name="previousState">previousState</param>
		/// <param name="archiveFilePath">archiveFilePath</param>
		public IState CreateFinishState(IState previousState, string archiveFilePath)
		{
			var page = new FinishPage(archiveFilePath);
			_appearanceSetter.SetAppearance(page);
			page.ApplyStyle(_style);

			return new FinishState(page, previousState, this);
		}

		/// <summary>
		/// Создать мастер сбора информации
		/// </summary>
		/// <param name="previousState">previousState</param>
		/// <param name="settings">settings</param>
		public IState CreateCollectingLogsState(IState previousState, CollectionLogsStateSettings settings)
		{
			DateTime dt = DateTime.Now;
			// The archive name comes from local time, with a two-digit day, month, hour, minute
			// and second and a full year. Day 5, month 3 at 14:07:09 gives
			// support_05-03-<year>_14-07-09.7z. Two runs in the same second get the same path.
			string archiveFilePath = System.IO.Path.Combine(Locations.ResultFolder,
				$"support_{dt.Day:00}-{dt.Month:00}-{dt.Year}_{dt.Hour:00}-{dt.Minute:00}-{dt.Second:00}.7z");

			IEnumerable<IOperation> operations = getOperations(settings, archiveFilePath);
			// The same archive path goes to the final compression operation and to the state,
			// which passes it on to the finish page.
			return new CollectingLogsState(new CollectingLogsPage(), previousState, this,
				new OperationsExecutor(operations), archiveFilePath);
		}

		private static IEnumerable<IOperation> getOperations(CollectionLogsStateSettings settings, string archiveFilePath)
		{
			var operations = new List<IOperation>();

			// Temporary directory creation and preparation come first, because the list order is
			// the order handed to OperationsExecutor.
			operations.Add(new CreateTempDirectoryOperation());
			operations.Add(new PrepareOperation());

			operations.Add(new GetModulesInfoOperation());
			operations.Add(new CheckInstalledFilesOperation());
			operations.Add(new GetInstalledProgramsInfoOperation());

			// Process dumps and the Obvetix system event log are added or left out according to
			// the settings. The security log and self-analysis flags are instead passed into
			// operations that are always added.
			if (settings.AllowObvetixProcessDumpCollection)
				operations.Add(new CreateObvetixProcessDumpsOperation());

			operations.Add(new SaveWindowsEventLogOperation(settings.AllowSecurityLogCollection));

			if (settings.AllowObvetixSystemEventLogCollection) 
				operations.Add(new SaveObvetixSystemEventLogOperation());

			operations.Add(new SaveSelfAnalyzeOperation(settings.AllowSelfAnalyzeDataCollection));

			operations.Add(new SaveSysInfoOperation());
			operations.Add(new CollectOpenGlVersion());
			operations.Add(new CollectDxDiagInfoOperation());
			operations.Add(new CollectDiskInfoOperation());

			operations.Add(new CollectHkcuRegistrySectionOperation());
			operations.Add(new CollectHklmRegistrySectionOperation());
			operations.Add(new CollectTaoRegistrySectionOperation());
			operations.Add(new CollectPsqlRegistrySectionOperation());
			operations.Add(new CollectServiceRegistrySectionOperation());
			operations.Add(new CollectVc8RedistRegistrySectionOperation());

			operations.Add(new CopyConfigFileOperation());
			operations.Add(new CopyLogAndDumpFilesOperation());

			operations.Add(new CollectNetworkPortOperation());
			operations.Add(new CollectChipsetInfoOperation());
			operations.Add(new GetGuardantInfoOperation());

			// Compression is added last, so the archive is built after every collecting operation
			// in the list.
			operations.Add(new Compress7ZResultOperation(archiveFilePath));

			return operations;
		}
	}
}
