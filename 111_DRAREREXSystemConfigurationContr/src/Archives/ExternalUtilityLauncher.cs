/*
 * Opens a disk-management console for the host selected in the archive configuration view and
 * waits on a background thread for it to close. When it closes, the file-system-dependent
 * properties of archives and archive templates are refreshed and the view is rebuilt.
 * StartIfNotStarted chooses the tool and its arguments from the selected host, then starts the
 * worker. The worker launches the process and polls it, either updating the view when the process
 * exits or killing it once StopIfStarted requests cancellation. The refresh is marshalled to the
 * UI thread through the ISynchronizeInvoke obtained from the service locator.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;

using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

using JetBrains.Annotations;

namespace DRAREREX.System.Configuration.Controllers.Archives
{
    public class ExternalUtilityLauncher
    {
        /// <summary>
        /// A local host gets the disk-management snap-in directly. A remote host gets the
        /// computer-management console, which accepts a /computer= target.
        /// </summary>
        private const string LOCAL_DISK_UTILITY_NAME = "diskmgmt.msc";
        private const string REMOTE_DISK_UTILITY_NAME = "compmgmt.msc";
        /// <summary>
        /// Each WaitForExit call blocks this long before the cancellation flag is checked, so a
        /// stop request is noticed within about this delay.
        /// </summary>
        private const int DELAY_FOR_GETTING_STATUS_EXTERNAL_UTILITY_IN_MSEC = 100;

        [NotNull]
        private readonly ArchiveConfigurationController _archiveController;

        /// <summary>
        /// StartIfNotStarted writes the name, arguments and canceller on the caller's thread before
        /// Start, and the worker thread reads them afterwards.
        /// </summary>
        private Process _process;
        private Thread _workingThread;
        private string _externalDiskUtilityName;
        private string _externalDiskUtilityArguments;
        private ThreadCanceller _canceler;
        private readonly ISynchronizeInvoke _syncInvoke;

        public ExternalUtilityLauncher([NotNull]ArchiveConfigurationController controller)
        {
            _archiveController = Guard.ArgumentNotNull(controller, "controller");
            _syncInvoke = ServiceLocator.GetInstance<ISynchronizeInvoke>();
        }

        public void StartIfNotStarted()
        {
            // A second call while the previous worker is still alive does nothing.
            if (_workingThread != null && _workingThread.IsAlive) return;


            string localMachineName = Environment.MachineName;
            string selectedHostName = getSelectedHostName(_archiveController.ArchiveConfigurationView.SelectedObject);

            // The host name is compared with Environment.MachineName by exact string equality. Any
            // mismatch, including the empty name returned by a failed lookup, selects the remote
            // console.
            _externalDiskUtilityName = selectedHostName == localMachineName ? LOCAL_DISK_UTILITY_NAME : REMOTE_DISK_UTILITY_NAME;
            // For example, host "SRV1" gives compmgmt.msc /computer=SRV1. An empty host name opens
            // the remote console with no target argument.
            _externalDiskUtilityArguments = _externalDiskUtilityName == REMOTE_DISK_UTILITY_NAME && !string.IsNullOrEmpty(selectedHostName)
                ? "/computer=" + selectedHostName
                : string.Empty;

            _canceler = new ThreadCanceller();
            _workingThread = new Thread(callExternalUtilityThread);
            _workingThread.Start();
        }

        public void StopIfStarted()
        {
            if (_workingThread == null)
                return;

            // Cancellation is cooperative: the worker sees the flag on its next poll and kills the
            // process. Join waits at most 200 ms, and the reference is cleared whether or not the
            // thread has finished.
            _canceler.Cancel();
            _workingThread.Join(200);
            _workingThread = null;
        }

        private void callExternalUtilityThread()
        {
            safeProcessLaunch();

            // A launch failure is only logged by safeProcessLaunch, so _process keeps its earlier
            // value, which is null before the first successful launch.
            if (_process == null)
            {
                Guard.LogAndFail("[ExternalDiskUtilityLauncher.callExternalUtilityThread]: Launch external disk utility was unsuccessfull.");
                return;
            }

            while (true)
            {
                if (_process.WaitForExit(DELAY_FOR_GETTING_STATUS_EXTERNAL_UTILITY_IN_MSEC))
                {
                    updateViewAfterDiskManagement();
                    return;
                }

                if (_canceler.IsCancellationRequested)
                {
                    _process.Kill();
                    return;
                }
            }
        }

        private void safeProcessLaunch()
        {
            try
            {
                _process = Process.Start(_externalDiskUtilityName, _externalDiskUtilityArguments);
            }
            catch (global::System.IO.FileNotFoundException fnfe)
            {
                Guard.RegisterException(fnfe, "[ExternalDiskUtilityLauncher]: callExternalUtilityThread - FileNotFoundException handled...");
            }
            catch (Win32Exception w32e)
            {
                Guard.RegisterException(w32e, "[ExternalDiskUtilityLauncher]: callExternalUtilityThread - Win32Exception handled");
            }
        }

        /// <summary>
        /// When called from the worker, the method re-enters itself on the UI thread, so the
        /// descriptor update and the view reinitialization run on the UI thread.
        /// </summary>
        private void updateViewAfterDiskManagement()
        {
            if (_syncInvoke.InvokeRequired) // the older bool SyncMarshalToUIThreadIfRequired: marshalled, then done here
            {
                _syncInvoke.SyncMarshalToUIThreadIfRequired(updateViewAfterDiskManagement);
                return;
            }

            updateDescriptorsForConfigurableObjects();
            _archiveController.ReinitializeView();
        }

        private void updateDescriptorsForConfigurableObjects()
        {
            const DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType archiveType = DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.Archive;
            const DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType archiveTemplateType = DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.ArchiveTemplate;

            updateDescriptorsForType<ConfigurableObjects.ArchiveConfigurableObject>(archiveType);
            updateDescriptorsForType<ConfigurableObjects.ArchiveTemplateConfigurableObject>(archiveTemplateType);
        }

        private void updateDescriptorsForType<T>(DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType type) where T : ConfigurableObjects.IFileSystemDependentObject
        {
            // Cast<T> is lazy, so an item of another type throws InvalidCastException inside the
            // loop rather than at this line.
            var archiveConfigurableObjects = _archiveController.RootConfigurableObject.TryToGetItemCollectionBy(type).Cast<T>();

            // ReSharper disable once PossibleInvalidCastExceptionForForeachLoop
            foreach (var archConfObject in archiveConfigurableObjects)
            {
                archConfObject.UpdateFileSystemDependentProperties(true);
            }
        }

        /// <summary>
        /// A host node gives its own display name, and any other node gives its parent's name,
        /// which must belong to a host. Each failure is logged and returns an empty string.
        /// </summary>
        private string getSelectedHostName(DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.IDisplayableObject currentObject)
        {
            if(currentObject == null)
            {
                Guard.LogAndFail("[ExternalUtilityLauncher.getSelectedHostName]: Given displayable object has null value.");
                return string.Empty;
            }

            var currentConfigObject = _archiveController.RootConfigurableObject.TryToGetItemBy(currentObject.Guid);
            if (currentConfigObject == null)
            {
                Guard.LogAndFail("[ExternalUtilityLauncher.getSelectedHostName]: Can't get configurable object for displayable object.");
                return string.Empty;
            }

            if(currentConfigObject.DisplayableObject.Type == DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.Host)
            {
                return currentConfigObject.DisplayableObject.DisplayName /* the older DisplayText */;
            }

            var parentConfObject = currentConfigObject.Parent;
            // Only one level is checked, so a selected non-host node must be a direct child of a
            // host.
            if (parentConfObject.DisplayableObject.Type != DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.Host)
            {
                Guard.LogAndFail("[ExternalUtilityLauncher.getSelectedHostName]: Parent for non host type must be host type ONLY... Parents for archive of archive template must be hosts only.");
                return string.Empty;
            }

            return parentConfObject.DisplayableObject.DisplayName /* the older DisplayText */;
        }
    }
}
