/*
 * Builds an in-memory folder tree from the group manager adapter and attaches to each folder only
 * the cameras that the business layer currently reports as available. The constructor takes a
 * camera snapshot, then fills the tree recursively from the root. A configuration change and a
 * change in available cameras both run the same rebuild, which raises FolderStructureChanged.
 * Dispose detaches both handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Model.Folder
{
    public class FolderManager : IFolderManager, IDisposable
    {
        private readonly IGroupManagerAdapter _groupManagerAdapter;
        private IFolder _rootFolder;
        private readonly IBusinessLayerProvider _blProvider;
        /// <summary>
        /// Snapshot of available cameras; addCamerasFor uses Contains on it, so any camera missing
        /// here is left out of every folder.
        /// </summary>
        private List<ICameraAdapter> _availableCameras = new List<ICameraAdapter>();

        public FolderManager(IGroupManagerAdapter groupManagerAdapter, IBusinessLayerProvider blProvider )
        {
            _blProvider = blProvider;
            _blProvider.AvailableCameraAdapterCollectionChanged += blProvider_AvailableCameraAdapterCollectionChanged;
            _groupManagerAdapter = groupManagerAdapter.ArgumentNotNull("groupManagerAdapter");
            _rootFolder = _groupManagerAdapter.GetRootFolder();
            if (_rootFolder != null)
            {
                // The snapshot must be taken before the tree is filled, because the list starts
                // empty and would filter out all cameras.
                updateAvailableCamerasList();
                addChildrenFor(_rootFolder);
            }
            _groupManagerAdapter.ConfigurationChanged += groupManagerAdapter_ConfigurationChanged;
        }

        private void blProvider_AvailableCameraAdapterCollectionChanged(object sender, EventArgs e)
        {
            // Availability decides which cameras appear, so a full rebuild is reused here.
            groupManagerAdapter_ConfigurationChanged(this,EventArgs.Empty);
        }

        public event EventHandler FolderStructureChanged;

        public IFolder Folder
        {
            get
            {
                return _rootFolder;
            }
        }

        public IDomain Domain
        {
            get { return _groupManagerAdapter.Domain; }
        }

        public void Dispose()
        {
            _groupManagerAdapter.ConfigurationChanged -= groupManagerAdapter_ConfigurationChanged;
            _blProvider.AvailableCameraAdapterCollectionChanged -= blProvider_AvailableCameraAdapterCollectionChanged;
        }

        private void groupManagerAdapter_ConfigurationChanged(object sender, EventArgs e)
        {
            // Refreshed first so the rebuild filters against current availability.
            updateAvailableCamerasList();
            if (_rootFolder == null)
            {
                _rootFolder = _groupManagerAdapter.GetRootFolder();
            }
            else
            {
                // Clearing in place keeps the same root instance, so callers holding Folder still
                // see the rebuilt tree.
                _rootFolder.Clear();
            }
            addChildrenFor(_rootFolder);
            onFolderStructureChanged();
        }

        private void updateAvailableCamerasList()
        {
            _availableCameras = _blProvider.AvailableCameraAdapterCollection.ToList();
        }

        private void addCamerasFor(IFolder folder)
        {
            foreach (ICameraAdapter c in _groupManagerAdapter.GetCamerasFor(folder.Group))
            {
                if (_availableCameras.Contains(c))
                {
                    folder.AddCamera(c);
                }
            }
        }

        private void onFolderStructureChanged()
        {
            // Copying to a local keeps the null check and the call on the same delegate.
            EventHandler handler = FolderStructureChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void addChildrenFor(IFolder folder)
        {
            if (folder == null)
            {
                return;
            }
            // Depth-first: for root with children A and B, root receives A and B and its own
            // cameras, then A's subtree is filled, then B's.
            IEnumerable<IFolder> foldersList = _groupManagerAdapter.GetFoldersFor(folder.Group);
            folder.AddRange(foldersList);
            addCamerasFor(folder);
            foreach (IFolder group in foldersList)
            {
                addChildrenFor(group);
            }
        }
    }
}
