/*
 * Builds the wizard states of a support tool: a system information page, a log-collecting step and
 * a finish page. Each state receives the previous state and this factory itself. The information
 * and finish pages get the shared appearance setter and style before they are wrapped in a state.
 * The collecting step derives a timestamped archive path and builds an ordered list of collection
 * operations from the settings flags. It hands the executer and that path to the state, so the
 * same path also reaches the compression step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.WindowsRegistry;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Utility.Wizard.Contracts;
using DRAREREX.LanriNix.Support.Const;
using DRAREREX.LanriNix.Support.Contracts;
using DRAREREX.LanriNix.Support.OperationExecuter;
using DRAREREX.LanriNix.Support.Operations;
using DRAREREX.LanriNix.Support.Operations.ReestrOperation;
using DRAREREX.LanriNix.Support.Wizard.Page;
using DRAREREX.LanriNix.Support.Wizard.State;

namespace DRAREREX.LanriNix.Support.Factory
{
    public class StateFactory
    {
        private readonly IWinFormControlAppearanceSetter _appeaperanceSetter;
        private readonly SupportWizardViewStyle _style;

        /// <summary>
        /// Only the appearance setter goes through Guard; the style is stored as given.
        /// </summary>
        public StateFactory(IWinFormControlAppearanceSetter appeaperanceSetter, SupportWizardViewStyle style)
        {
            _appeaperanceSetter = Guard.ArgumentNotNull(appeaperanceSetter, "appeaperanceSetter");
            _style = style;
        }

        public IState CreateSystemInformationState(IState previousState)
        {
            var page = new SystemInformationPage(
                RegistryHelper.GetProductVersion(),
                AddonsInfo.GetIpDriverPackVersion(),
                AddonsInfo.GetDetectorPackVersion());
            _appeaperanceSetter.SetAppearance(page);
            page.ApplyStyle(_style);
            return new SystemInformationState(page, previousState, this);
        }

        public IState CreateFinishState(IState previousState, string archiveFilePath)
        {
            var page = new FinishPage(archiveFilePath);
            _appeaperanceSetter.SetAppearance(page);
            page.ApplyStyle(_style);
            return new FinishState(page, previousState, this);
        }

        public IState CreateCollectingLogsState(IState previousState, CollectionLogsStateSettings settings)
        {
            // The clock is read once, so all six fields of the name come from the same instant, in
            // local time.
            var now = DateTime.Now;

            // The name is day-month-year, then hour-minute-second, each zero-padded to two digits
            // except the year; 5 March 2024 09:07:03 gives support_05-03-2024_09-07-03.7z inside
            // Locations.ResultFolder.
            string archiveFilePath = Path.Combine(
                Locations.ResultFolder,
                string.Format("support_{0:00}-{1:00}-{2}_{3:00}-{4:00}-{5:00}.7z", now.Day, now.Month, now.Year, now.Hour, now.Minute, now.Second));

            var operations = getOperations(settings, archiveFilePath);

            return new CollectingLogsState(
                new CollectingLogsPage(), previousState, this, new OperationsExecuter(operations), archiveFilePath);
        }

        /// <summary>
        /// Adds operations in a fixed order, starting with creating the temporary directory and
        /// ending with compressing into archiveFilePath. The process-dump and system-event-log
        /// flags decide whether an operation is added. The security-log and self-analyze flags are
        /// passed into operations that are always added.
        /// </summary>
        private static IEnumerable<IOperation> getOperations(CollectionLogsStateSettings settings, string archiveFilePath)
        {
            var operations = new List<IOperation>();

            operations.Add(new CreateTempDirectoryOperation());

            operations.Add(new PrepareOperation());

            operations.Add(new GetModulesInfoOperation());

            operations.Add(new CheckInstalledFilesOperation());

            operations.Add(new GetInstalledProgramsInfoOperation());

            // With both gating flags false the list holds 23 operations; each true flag adds one
            // more.
            if (settings.AllowObvetixProcessDumpCollection)
            {
                operations.Add(new CreateObvetixProcessDumpsOperation());
            }

            operations.Add(new SaveWindowsEventLogOperation(settings.AllowSecurityLogCollection));

            if (settings.AllowObvetixSystemEventLogCollection)
            {
                operations.Add(new SaveObvetixSystemEventLogOperation());
            }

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

            // This is added last, after every collection step, and gets the same path that
            // CollectingLogsState receives.
            operations.Add(new Compress7ZResultOperation(archiveFilePath));

            return operations;
        }
    }
}
