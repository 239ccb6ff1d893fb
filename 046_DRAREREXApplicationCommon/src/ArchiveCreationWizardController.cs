 /*
  * Fills the archive creation wizard with one space selector per storage-part creator and then
  * reacts to the view's events. When creation completes, the user is asked to confirm if any
  * selected part would need formatting. The dialog is then hidden and the selected creators are
  * handed to the archive creator. The disk-management tool name is fixed once in the constructor
  * from the sponsor host. Launching the tool reuses a single process launcher. When that process
  * exits, disk information is collected again from the sponsor host and pushed back to the view.
  * Closing the view detaches from the launcher and stops it.
  */
 using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Model;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.BaseUtils;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Application.Common
{
    /// <summary>
    /// Represents the controller of the archive creation wizard view.
    /// </summary>
    public class ArchiveCreationWizardController
    {
        #region Fields
        private readonly IArchiveCreator _archiveCreator;
        private IEnumerable<IArchiveStoragePartCreator> _archiveStoragePartCreators;
        private readonly IArchiveCreationWizardView _view;
        private ProcessLauncher _processLauncher;
        private string _diskManagmentUtilityName;
        #endregion

        #region Ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="ArchiveCreationWizardController"/> controller.
        /// </summary>
        /// <param name="archiveCreator">new created archive.</param>
        /// <param name="archiveStoragePartCreators">partitions for new created archive.</param>
        /// <param name="view">View.</param>
        public ArchiveCreationWizardController(IArchiveCreator archiveCreator, IEnumerable<IArchiveStoragePartCreator> archiveStoragePartCreators, IArchiveCreationWizardView view)
        {
            _archiveCreator = Guard.ArgumentNotNull(archiveCreator, "archiveCreator");
            Guard.ArgumentNotNull(archiveStoragePartCreators, "archiveStoragePartCreators");
            // The caller's sequence is copied into a list so that later enumerations work on one
            // fixed snapshot rather than re-running a lazy source.
            _archiveStoragePartCreators = new List<IArchiveStoragePartCreator>(archiveStoragePartCreators);
            _view = Guard.ArgumentNotNull(view, "view");

            // Selectors are added before the view events are subscribed, so the view is fully
            // populated before any handler can run.
            initializeView();

            _view.CreationCompleted += view_CreationCompleted;
            _view.DiskManagmentUtilityLaunched += view_DiskManagmentUtilityLaunched;
            _view.ViewClosing += view_Closing;

            IBusinessLayerProvider businessLayerProvider = DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>();
            garvito.ngp.BusinessLayer.IHost sponsorHost = businessLayerProvider.RootCollection.MainRoot.DomainComponentCollections.GetSponsorHost();
            // The local Disk Management snap-in is used when the sponsor host is this machine;
            // otherwise Computer Management is launched.
            _diskManagmentUtilityName = sponsorHost.Name == Environment.MachineName ? "diskmgmt.msc" : "compmgmt.msc";
        }

        #endregion

        #region Private methods
        private void initializeView()
        {
            foreach (var creator in _archiveStoragePartCreators)
                _view.AddNewSpaceSelector(creator.DiskInformation);
        }

        void view_CreationCompleted(object sender, EventArgs e)
        {
            // If the user declines formatting, the handler returns and leaves the dialog open with
            // no archive created.
            if (!checkUserConfirmationIfRequired())
                return;

            _view.HideDialog();
            // The selection is a lazy filter over the current creator list, so it reflects the
            // checkboxes at the moment CreateDefault enumerates it.
            _archiveCreator.CreateDefault(getPartsThatWillBeUsedForArchives());
        }

        void view_DiskManagmentUtilityLaunched(object sender, EventArgs e)
        {
            launchDiskManagmentUtility();
        }
        
        private bool checkUserConfirmationIfRequired()
        {
            IEnumerable<IArchiveStoragePartCreator> partsThatWillBeFormatted = getPartsThatWillBeFormatted();
            // With no part needing formatting there is nothing to confirm, so creation proceeds
            // without a prompt.
            if (partsThatWillBeFormatted.Count() == 0)
                return true;

            StringBuilder namesBuilder = new StringBuilder();
            namesBuilder.Append(Environment.NewLine);
            foreach (var partCreator in partsThatWillBeFormatted)
            {
                // Raw disks are listed by disk name. Other parts are listed by the archive file
                // path, e.g. a name "D:" gives "D:\archive.afs" on Windows. Each entry ends with
                // ";" and a new line.
                if (partCreator.DiskInformation.IsRawDisk)
                    namesBuilder.Append(string.Format(StringResources.AttentionMessageBuilder_DiskPrefix,
                                                      partCreator.DiskInformation.Name));
                else
                    namesBuilder.Append(
                        string.Format(StringResources.AttentionMessageBuilder_FilePrefix,
                                      partCreator.DiskInformation.Name + global::System.IO.Path.DirectorySeparatorChar +
                                      "archive.afs"));

                namesBuilder.Append(";");
                namesBuilder.Append(Environment.NewLine);
            }
            string questionText = string.Format(StringResources.AttentionMessageBuilder_ChooseFormattingArchive,
                                                namesBuilder);

            return _view.AskUserConfirmationForFormattingDrives(questionText);
        }

        private IEnumerable<IArchiveStoragePartCreator> getPartsThatWillBeUsedForArchives()
        {
            return _archiveStoragePartCreators.Where(
                creator => creator.DiskInformation.SelectedForArchiveCreation);
        }

        private IEnumerable<IArchiveStoragePartCreator> getPartsThatWillBeFormatted()
        {
            // The result is materialised so that Count() and the foreach in the caller filter only
            // once.
            return getPartsThatWillBeUsedForArchives().Where(partCreator => shouldFormatWindowBeShownForDisk(partCreator.DiskInformation)).ToList();
        }

        private bool shouldFormatWindowBeShownForDisk(IDiskInformation di)
        {
            // For a raw disk, the prompt is needed only when an existing volume is reused. For
            // other disks, it is needed only when a new volume is requested while an archive
            // volume already exists. Example: a non-raw disk with IsUseExistingVolume false and
            // ArchiveVolumeExists true is prompted.
            if (di.IsRawDisk)
                return di.IsUseExistingVolume; //Use existing volume(not partition) for rawdisk or create new one.
            else
                return !di.IsUseExistingVolume && di.ArchiveVolumeExists;
        }

        private void launchDiskManagmentUtility()
        {
            // The launcher is created on first use only, so repeated launches reuse it and the
            // exit handler is attached just once.
            if (_processLauncher == null)
            {
                _processLauncher = new ProcessLauncher(_diskManagmentUtilityName, true, true);
                _processLauncher.LaunchedProcessExited += processLauncher_LaunchedProcessExited;
            }
            _processLauncher.Start();
        }

        void processLauncher_LaunchedProcessExited(object sender, EventArgs e)
        {
            // When called off the UI thread, the handler re-posts itself to the UI thread and
            // returns; the second call on the UI thread does the work.
            if (DependencyInjector.ServiceLocator.GetInstance<ISynchronizeInvoke>().SyncMarshalToUIThreadIfRequired(processLauncher_LaunchedProcessExited, sender, e))
                return;

            IBusinessLayerProvider businessLayerProvider =
                DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>();
            garvito.ngp.BusinessLayer.IHost sponsorHost = businessLayerProvider.RootCollection.MainRoot.DomainComponentCollections.GetSponsorHost();
            HostDiskInformationCollector collector = new HostDiskInformationCollector(sponsorHost);

            collector.Refresh();
            // The creator list is replaced, so a later completion works on the freshly collected
            // disks, not the ones shown at construction.
            _archiveStoragePartCreators = new List<IArchiveStoragePartCreator>(collector.CollectInformation());
            _view.RefreshDiskInformation(_archiveStoragePartCreators);
        }

        void view_Closing(object sender, FormClosingEventArgs e)
        {
            // A launcher exists only if the tool was launched at least once during this wizard.
            if (_processLauncher != null)
            {
                _processLauncher.LaunchedProcessExited -= processLauncher_LaunchedProcessExited;
                _processLauncher.Stop();
            }
        }
        #endregion


    }
}
